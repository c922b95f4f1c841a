/*
 * Developer page for profile state. It shows whether the doubler is unlocked and offers buttons to
 * reset the profile through ProfileManager, add 100 soft currency through ShopService, and flip
 * the doubler flag.
 */
using UnityEngine;

public class DevProfile : BaseDevMenu
{
    public override DevManager.MenuType menuType { get { return DevManager.MenuType.Profile; } }

    public override void OnOpen()
    {
        Debug.Log("Opened profile");
    }

    public override void OnClose()
    {
    }

    public override void OnGUI()
    {
        GUILayout.BeginVertical((GUIStyle)"box");
        GUILayout.Label("Values");
        // The flag is read again on every GUI pass, so this label follows changes made by the
        // buttons below straight away.
        GUILayout.Label("Doubler: " + (ProfileManager.doubleUnlocked ? "Unlocked" : "Locked"));
        GUILayout.EndVertical();

        if (DevManager.MenuButton("Reset profile"))
        {
            ProfileManager.Reset();
        }

        if (DevManager.MenuButton("Add 100 credits"))
        {
            ShopService.AddSoftCurrency(100);
        }

        // Only the button that sets the flag to its opposite is drawn, so one click toggles it and
        // the label updates on the next pass.
        if ( ProfileManager.doubleUnlocked)
        {
            if (DevManager.MenuButton("Lock Doubler"))
            {
                ProfileManager.doubleUnlocked = false;
            }
        }
        else
        {
            if (DevManager.MenuButton("Unlock Doubler"))
            {
                ProfileManager.doubleUnlocked = true;
            }
        }
        

        GUILayout.BeginVertical();


        GUILayout.EndVertical();
    }

}
