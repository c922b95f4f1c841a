using UnityEngine;

/// <summary>
/// Marks the scene anchor for a title menu; allowFloat defaults to true.
/// </summary>
public class TitleMenuTarget : MonoBehaviour
{

    public MenuType menu;
    public UIMenuController menuController;
    public bool allowFloat = true;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
