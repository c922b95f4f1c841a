/*
 * Lays out one button per visible skin of the active vehicle, centred in a row with the back
 * button one step left of the first, and moves selection between them. On enable it refreshes the
 * row and then selects the button holding the equipped skin. Left and right input walk the active
 * buttons: Prev steps from the first button onto back, and Next steps from back onto the first.
 * Buying refreshes the row, while equipping records the skin and leaves through the back path.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneSkinMenu : MonoBehaviour
{

    /// <summary>
    /// Horizontal spacing between neighbouring skin buttons, and also the gap between the back
    /// button and the first skin.
    /// </summary>
    public float buttonOffset;
    public List<PlaneSkinButton> buttons;
    public ControlButton backButton;

    /// <summary>
    /// Found among the ancestors in Awake, and used to clear previews and go back.
    /// </summary>
    PlaneSelectController planeSelectController;

    // Use this for initialization
    void Awake()
    {
        planeSelectController = NGUITools.FindInParents<PlaneSelectController>(gameObject);
    }

    void Start()
    {
    }

    void OnEnable()
    {
        // With no active vehicle there are no skins to lay out, so the buttons keep their previous
        // state.
        if (PlayState.current.activeVehicle != null)
        {
            // Refresh assigns skins to the buttons first, so the match below sees this vehicle's
            // skins.
            Refresh();
            SetDefaultSkinButton();
        }
    }

    void SetDefaultSkinButton()
    {
        foreach(PlaneSkinButton button in buttons)
        {
            Debug.Log("Checking " + button.name);
            // Stops at the first button in list order whose skin is the vehicle's current one; if
            // none matches, nothing is selected.
            if (ProfileManager.isCurrentSkin(PlayState.current.activeVehicle, button.activeSkin))
            {
                Debug.Log("Setting default skin to " + button.name);
                button.Select();
               return;
            }
        }
    }

    public void Refresh()
    {
        List<Vehicle.Skin> skins = new List<Vehicle.Skin>();
        foreach (var skin in PlayState.current.activeVehicle.skins)
        {
            if (!skin.hidden)
            {
                skins.Add(skin);
            }
        }
        int skinCount = skins.Count;
        for(int i=0; i < buttons.Count; i++)
        {
            var button = buttons[i];

            if (i < skinCount)
            {
                button.gameObject.SetActive(true);
                var skin = skins[i];

                if(skin == null)
                {
                    Debug.LogError("Skin is null");
                }
                
                button.SetSkin(skin);

                // Centres the row with x = i*offset - count*offset/2 + offset/2. With offset 100
                // and three skins the buttons land at -100, 0 and 100; with two skins they land at
                // -50 and 50.
                float x = i * buttonOffset;
                x -= (skinCount*buttonOffset / 2);
                if (skinCount%2 == 0)
                    x += (buttonOffset/2);
                else
                    x += (buttonOffset/2);

                button.transform.localPosition = new Vector3(x, 0f);
                button.Refresh();

                // first item
                if(i == 0)
                {
                    // Sits one offset left of the first skin, for example at -200 for three skins
                    // with offset 100.
                    backButton.transform.localPosition = button.transform.localPosition + Vector3.left * buttonOffset;
                }
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }
        


    }

    void OnPressLeft()
    {
        Prev();
    }

    void OnPressRight()
    {
        Next();
    }

    void OnPressAction2()
    {
        OnClick_Back();
    }

    public void OnClick_Back()
    {
        planeSelectController.ClearPreviews();
        planeSelectController.Back();
    }

    public void Next()
    {
        var activeButtons = new List<PlaneSkinButton>();
        foreach(PlaneSkinButton button in buttons)
        {
            if(button.gameObject.activeSelf)
            {
                activeButtons.Add(button);
            }
        }

        for(int i=0; i < activeButtons.Count; i++)
        {
            var button = activeButtons[i];
            if (backButton.isSelected || button.isSelected)
            {
                // From back the move goes to the first active button; from the last button nextI
                // equals the count, so nothing changes.
                int nextI =  backButton.isSelected ? 0 : i + 1;
                if (nextI < activeButtons.Count)
                {
                    activeButtons[nextI].Select();
                }
                return;
            }
           
        }
    }

    public void Prev()
    {
        var activeButtons = new List<PlaneSkinButton>();
        foreach (PlaneSkinButton button in buttons)
        {
            if (button.gameObject.activeSelf)
            {
                activeButtons.Add(button);
            }
        }
        for (int i = 0; i < activeButtons.Count; i++)
        {
            var button = activeButtons[i];
            if (button.isSelected)
            {
                // From the first button the previews are cleared and back takes the selection.
                int prevI = i-1;
                if (prevI >= 0)
                {
                    activeButtons[prevI].Select();
                }
                else if(prevI < 0)
                {
                    planeSelectController.ClearPreviews();
                    backButton.Select();
                }
                return;
            }
        }
    }

    public void Purchase(PlaneSkinButton button)
    {
        ShopService.Purchase(PlayState.current.activeVehicle, button.activeSkin);
        Refresh();
    }

    public void Equip(PlaneSkinButton button)
    {
        ProfileManager.SetCurrentSkin(PlayState.current.activeVehicle, button.activeSkin);
        OnClick_Back();
    }
}
