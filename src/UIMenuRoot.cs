/*
 * Owns the menus for one root type and registers itself in a static table, so other code reaches
 * it through Get, Global or Title. Awake additively loads one scene per preloaded MenuType. Each
 * scene's loader calls Attach, which places the menu under uiRoot and counts down activeMenuLoads,
 * raising onLoadComplete at zero. Open and CloseActive keep a stack in which only the top menu is
 * open. Release hides or destroys a menu once it has finished closing, and a single modal slot
 * sits outside the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZDK;

public class UIMenuRoot: MonoBehaviour
{
    public bool dontDetroyOnLoad;
    public enum UIMenuRootType
    {
        Global,
        Title,
    }

    /// <summary>
    /// Counts menu scenes still expected to Attach; Load sets it and DoLazyLoad adds one.
    /// </summary>
    private int activeMenuLoads;

    public UIMenuRootType type;
    public List<MenuType> preloadList;
    public GameObject uiRoot;
    public bool destroyMenuOnRelease;

    public UIFader fader;

    public TweenToggle activationTween;

    public GameObject inputBackplate;

    public GameObject inputForeplate;

	[SerializeField]
	GameObject foregroundFadePanel;
	
	[SerializeField]
	GameObject backgroundFadePanel;

	[SerializeField]
	OVRCameraController ovrCameraController;

	UICamera uiCamera;
	
    public SortedList<MenuType, UIMenuController> menus = new SortedList<MenuType, UIMenuController>();
	private Stack<UIMenuController> menuStack = new Stack<UIMenuController>();

	/// <summary>
	/// Menus opened through the stack; OpenModal consults it and Release prunes it.
	/// </summary>
	private List<UIMenuController> activeMenus = new List<UIMenuController>();

    /// <summary>
    /// Shared by all roots; true while EnableAllInput has blocked input.
    /// </summary>
    static bool inputBlocked = false;

	/// <summary>
	/// Holds one root per type, so a later root of the same type replaces the earlier entry.
	/// </summary>
	private static SortedList<UIMenuRootType, UIMenuRoot> loaders = new SortedList<UIMenuRootType, UIMenuRoot>();

    public void EnableInput(bool enabled)
    {
        inputForeplate.SetActive(!enabled);
    }

    public UIMenuController FindMenu(MenuType menu)
    {
        // The indexer throws KeyNotFoundException when the menu has not been attached yet.
        return menus[menu];
    }

    void Awake()
    {
        if (dontDetroyOnLoad)
            DontDestroyOnLoad(gameObject);

        uiCamera = GetComponentInChildren<UICamera>();

		// Registration comes before Load so that each menu scene's UIMenuLoader finds this root
		// through isLoaded.
		loaders[type] = this;		

        Load();
    }

	IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        // The UI camera is turned off in VR, and the OVR camera controller is turned on instead.
        uiCamera.camera.enabled = !TailDriftOVRManager.IsVR;

        //If camera controlled by ovr controller
        if (ovrCameraController)
        {
			if (foregroundFadePanel != null)
			{
				// Each fade panel is moved onto the OVR camera and its scale is multiplied by
				// 1000.
				ovrCameraController.AttachGameObjectToCamera(ref foregroundFadePanel);
				foregroundFadePanel.transform.localScale = foregroundFadePanel.transform.localScale * 1000;
			}

			if (backgroundFadePanel != null) 
			{
				ovrCameraController.AttachGameObjectToCamera(ref backgroundFadePanel);
				backgroundFadePanel.transform.localScale = backgroundFadePanel.transform.localScale * 1000;
			}

            ovrCameraController.gameObject.SetActive(TailDriftOVRManager.IsVR);
        }
    }

    public void OnFadeFinished()
    {
        fader.gameObject.SetActive(false);
    }

	void OnDestroy()
	{
		loaders.Remove(type);
	}

	protected void Load()
	{
        // With an empty list the count stays 0, and Attach never raises onLoadComplete.
        activeMenuLoads = preloadList.Count;

		foreach (MenuType menu in preloadList)
            Application.LoadLevelAdditive(menu.ToString());
	}

    public event OnLoadCompleteHandler onLoadComplete;

    public UIMenuController activeMenu
    {
        get { return menuStack.Count == 0 ? null : menuStack.Peek(); }
    }

    public bool isOpen { get { return menuStack.Count > 0; } }

    public void Open(MenuType menu)
    {
        // An unknown menu is loaded first; DoLazyLoad calls Open again once Attach has registered
        // it.
        if (!menus.ContainsKey(menu))
        {
            Debug.LogWarning("Lazy loading " + menu);
            StartCoroutine(DoLazyLoad(menu));
        }
        else
        {
            UIMenuController c = menus[menu];

            if (c.useInputBackplate)
            {
                if (activationTween != null)
                    activationTween.Show();

                if (inputBackplate != null)
                    inputBackplate.SetActive(true);
            }

            if (modal == c)
            {
                Debug.LogWarning("Cannot open menu when is it open as modal");
                return;
            }

            // The new menu is opened before the previous top receives OnMenuClose. It is then
            // pushed, so it becomes activeMenu.
            SendOpen(c);

            if (menuStack.Count > 0)
                SendClose(menuStack.Peek());

			activeMenus.Add(c);
            menuStack.Push(c);
        }
    }

    public void Release(UIMenuController menu)
    {
        // Releasing the modal only frees the modal slot; a stacked menu is removed from
        // activeMenus instead.
        if (menu == modal)
            modal = null;
        else
            activeMenus.Remove(menu);

        if (destroyMenuOnRelease)
        {
            // Destruction is refused while the menu is still on the stack, because Peek could
            // return it later.
            if(menuStack.Contains(menu))
                Debug.LogError("Cannot destroy a menu while it is still in the stack");
            else
            {
                menus.Remove(menu.type);

                if (menu.externalObjects != null)
                {
                    foreach (Transform trans in menu.externalObjects)
                        Destroy(trans.gameObject);
                }

                Destroy(menu.gameObject);
            }
        }
        else
        {
            menu.gameObject.SetActive(false);
            
            if (menu.externalObjects != null)
            {
                foreach (Transform trans in menu.externalObjects)
                    trans.gameObject.SetActive(!menu.disableExternalObjectsOnHide);
            }
        }

        // The backplate is hidden only once no stacked or modal menu remains.
        if (menuStack.Count == 0 && modal == null && inputBackplate != null)
            inputBackplate.SetActive(false);
    }

    public void CloseActive(bool immediate = false)
    {
        UIMenuController c = null;

        if (menuStack.Count > 0)
        {
            c = menuStack.Pop();

            if (immediate)
                Debug.Log("Sending close immediate " + c.name);

            SendClose(c, immediate);            
        }

        // Example: with A under B on the stack, closing pops B and sends A OnMenuOpen. With B
        // alone, B's defaultBackTarget opens if set; otherwise the activation tween hides.
        if (menuStack.Count > 0)
            SendOpen(menuStack.Peek());
        else if (c != null && c.defaultBackTarget != MenuType.__MENU_NONE__)
            Open(c.defaultBackTarget);
        else if (activationTween != null)
            activationTween.Hide(immediate);
    }

	IEnumerator DoLazyLoad(MenuType menu)
	{
		if (Application.isLoadingLevel)
        {
            Debug.LogError("Cannot lazy load a level while loading another level");
            yield break;
        }

        Debug.LogWarning("Lazy loading menu " + menu);

        // Counting this load keeps Attach's decrement for this menu balanced.
        activeMenuLoads++;
        Application.LoadLevelAdditive(menu.ToString());
				
        // The coroutine waits for the additive load to begin, then for Attach to register the
        // menu, and only then opens it.
        while (!Application.isLoadingLevel)
        {
            yield return null;
        }

        while (!menus.ContainsKey(menu))
        {
            yield return null;
        }
        
        Open(menu);
	}

    void SendOpen(UIMenuController menu, bool immediate = false)
    {
        menu.SendOpen(immediate);
    }

    void SendClose(UIMenuController menu, bool immediate = false)
    {
        menu.SendClose(immediate);
    }

	public static bool isLoaded(UIMenuRootType targetUI)
	{
		return loaders.ContainsKey(targetUI);
	}

	public void Attach(UIMenuController menu)
	{
        menus[menu.type] = menu;
		menu.root = this;

		// Looks for a slot named after the menu type directly under uiRoot; a menu without one is
		// placed directly under uiRoot.
		Transform target = uiRoot.transform.FindChild(menu.type.ToString());

		if (target != null)
        {
            Transform panel = target.transform.FindChild("Panel");

            menu.transform.parent = panel != null ? panel : target;

            var menuTarget = target.GetComponent<TitleMenuTarget>();

            // This link lets the title camera use the menu's internalCameraTarget when it moves to
            // this slot.
            if (menuTarget != null)
                menuTarget.menuController = menu;
        }
		else
			menu.transform.parent = uiRoot.transform;

		menu.transform.localScale = Vector3.one;
		menu.transform.localPosition = Vector3.zero;
		menu.transform.localRotation = Quaternion.identity;

        // The guard keeps attaches beyond the expected count from pushing the counter below zero.
        if(activeMenuLoads >= 1)
        {
            activeMenuLoads--;

            if (activeMenuLoads == 0 && 
                onLoadComplete != null)
            {
                onLoadComplete(this);
            }
        }
	}

    public static UIMenuRoot Get(UIMenuRootType targetUI)
	{
		if (isLoaded(targetUI))
			return loaders[targetUI];
		else
			return null;
	}

	public static UIMenuRoot Global
	{
		get { return Get(UIMenuRootType.Global); }
	}

	public static UIMenuRoot Title
	{
		get { return UIMenuRoot.Get(UIMenuRootType.Title); }
	}    

	public delegate void OnLoadCompleteHandler(UIMenuRoot sender);

    public static void EnableAllInput(bool enable)
    {
        // Acts only on a real change, either enabling while blocked or disabling while unblocked,
        // so repeated calls never block or release ControlManager twice. Both the Title and the
        // Global root must be registered, because Get returns null otherwise.
        if (inputBlocked == enable)
        {
            Title.EnableInput(enable);
            Global.EnableInput(enable);

            if (enable)
                ControlManager.ReleaseInput();
            else
                ControlManager.BlockInput();

            inputBlocked = !enable;
        }
    }

    private UIMenuController modal;
    /// <summary>
    /// This only sends the close; the modal slot is cleared when Release runs for that menu.
    /// </summary>
    public void CloseModal(bool immediate = false)
    {
        SendClose(modal, immediate);
    }

    public void OpenModal(MenuType menu, bool immediate = false)
    {
        // Reopening the current modal sends it open again; any other modal is refused while one is
        // set.
        if (modal != null)
        {
            if (menu == modal.type)
                SendOpen(modal, immediate);
            else
                Debug.LogWarning("Only one modal can be active at any given time");
            return;
        }

        // Unlike Open, this does not lazy load, so the menu must already be attached.
        UIMenuController c = FindMenu(menu);

        if (activeMenus.Contains(c))
        {
            Debug.LogWarning("Cannot open menu as modal if it is already active");
            return;
        }

        modal = c;
        SendOpen(modal, immediate);
    }
}
