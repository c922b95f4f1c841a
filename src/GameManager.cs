/*
 * Scene component whose GUI draws one large Options button at the top left that calls
 * GlobalUI.Options; Start and Update are empty.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    bool GameButton(string label)
    {
        // Each button is a fifth of the screen wide and half of it tall, e.g. 384 by 540 pixels on
        // a 1920x1080 screen.
        return GUILayout.Button( label, GUILayout.Width( Screen.width * 0.2f ), GUILayout.Height( Screen.height * 0.5f ) );
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

        GUILayout.BeginHorizontal();

        if ( GameButton( "Options" ) )
        {
            GlobalUI.Options();
        }

        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }
}
