/*
 * Static navigation for the title screens. Each menu entry point updates PlayState or the profile
 * where needed, reports the menu to AnalyticsController, opens it on UIMenuRoot.Title and moves
 * the 3D camera to it, passing instant through. Back closes the active menu and points analytics
 * and camera at the one beneath. The two scene loaders leave the title scene for a track or return
 * to it with a result.
 */
using UnityEngine;

public static class TitleUI
{
    /// <summary>
    /// True until the first Landing call, which skips the large ad; every later Landing shows it.
    /// </summary>
    static bool initLoad = true;
    public static void LeagueSelect(bool instant = false)
    {
        AnalyticsController.Instance.LoadMenu(MenuType.LeagueSelect); 
        UIMenuRoot.Title.Open( MenuType.LeagueSelect);
        UI3DCameraController.Instance.MoveToMenu(MenuType.LeagueSelect, instant);
    }

    internal static void Landing(bool instant = false)
    {
       if (!initLoad)
        {
            AdController.Instance.ShowLarge(CBLocation.MainMenu);
           
        }
        initLoad = false;
        AnalyticsController.Instance.LoadMenu(MenuType.Landing);    
        UIMenuRoot.Title.Open( MenuType.Landing);
        UI3DCameraController.Instance.MoveToMenu(MenuType.Landing, instant);
    }

    public static void League(League league, bool instant = false)
    {
        AdController.Instance.ShowLarge(CBLocation.Quests);
        // The league is stored both in the current play state and in the profile.
        PlayState.current.SetActiveLeague(league);
        ProfileManager.SetCurrentLeague(league);
        AnalyticsController.Instance.LoadMenu(MenuType.League);

        UIMenuRoot.Title.Open(MenuType.League);
        UI3DCameraController.Instance.MoveToMenu(MenuType.League, instant);
    }

    public static void PlaneSelect(AbstractEvent leagueEvent, bool instant = false)
    {
        PlayState.current.SetActiveEvent(leagueEvent);
        AnalyticsController.Instance.LoadMenu(MenuType.PlaneSelect);
        UIMenuRoot.Title.Open(MenuType.PlaneSelect);
        UI3DCameraController.Instance.MoveToMenu(MenuType.PlaneSelect, instant);
    }

    public static void PlaneSelect(VehicleClass vehicleClass, bool instant = false)
    {
        PlayState.current.SetActiveVehicleClass(vehicleClass);
        AnalyticsController.Instance.LoadMenu(MenuType.PlaneSelect);
        UIMenuRoot.Title.Open(MenuType.PlaneSelect);
        UI3DCameraController.Instance.MoveToMenu(MenuType.PlaneSelect, instant);
    }

    public static void Credits()
    {
        UIMenuRoot.Title.Open(MenuType.Credits);
        AnalyticsController.Instance.LoadMenu(MenuType.Credits);
        UI3DCameraController.Instance.MoveToMenu(MenuType.Credits, false);
    }

    public static void ClassSelect(bool instant = false)
    {
        // Any earlier league choice is cleared before classes are picked.
        PlayState.current.ClearLeagueSelection();
        UIMenuRoot.Title.Open(MenuType.ClassSelect);
        AnalyticsController.Instance.LoadMenu(MenuType.ClassSelect);
        UI3DCameraController.Instance.MoveToMenu(MenuType.ClassSelect, instant);
    }

    public static void LoadEvent()
    {

        AudioManager.Instance.StopMusic();


        // The scene loads only after the fade finishes, with the global UI closed first.
        GlobalUI.FadeOut(() =>
        {
            GlobalUI.Back(true);
            Application.LoadLevel("TrackLoader");
        });
    }

    public static void ReturnViaEvent(EventResult result)
    {
        Debug.Log("Returning via event with result " + result.score);
        AudioManager.ReleaseListener();
        AudioManager.Instance.StopMusic();
        if (GlobalUI.isOpen)
        {
            GlobalUI.Back(true);
        }

        PlayState.current.SetEventResult(result);
        // The result is stored in PlayState before the scene at build index 1 loads.
        Application.LoadLevel(1);
    }


    public static void Back()
    {
        // Back does nothing while Landing is the active menu.
        if(UIMenuRoot.Title.activeMenu.type == MenuType.Landing)
        {
            return;
        }
        UIMenuRoot.Title.CloseActive(false);
        // activeMenu now refers to the menu revealed by the close, so analytics and the camera
        // follow that one.
        AnalyticsController.Instance.LoadMenu(UIMenuRoot.Title.activeMenu.type);
        UI3DCameraController.Instance.MoveToMenu(UIMenuRoot.Title.activeMenu.type, false);

    }

    public static void AssignLeagueMap(LeagueMapController map)
    {
        // Finds the League menu and hands the map to its LeagueUIController.
        UIMenuController lc = UIMenuRoot.Title.FindMenu(MenuType.League);
        LeagueUIController luic = lc.GetComponent<LeagueUIController>();
        luic.SetActiveMap(map);
    }
}
