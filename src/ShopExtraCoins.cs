/*
 * Offers coins for watching a video ad, and tints the button with enabledColour or disabledColour
 * depending on whether AdController can show a video.
 */
using UnityEngine;

public class ShopExtraCoins : MonoBehaviour
{

    public Color enabledColour;
    public Color disabledColour;

    public UIButton button;
    public UISprite buttonBackground;

    public void OnClick_MoreCoins()
    {

        if (AdController.Instance.canShowVideo)
        {
            AdController.Instance.ShowVideoForCoins(() =>
            {
                // Re-tints through the completion callback, because video availability is read
                // again there.
                Refresh();
            });
        }
        else
        {
            Dialogs.ExtraCoinsUnavailable();
        }
    }

    public void Refresh()
    {
        if (AdController.Instance.canShowVideo)
        {
            button.defaultColor = enabledColour;
            buttonBackground.color = enabledColour;
        }
        else
        {
            button.defaultColor = disabledColour;
            buttonBackground.color = disabledColour;
        }
    }
}
