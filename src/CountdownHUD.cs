using System.Collections;
using UnityEngine;

/// <summary>
/// UI for the race start countdown.
/// </summary>
public class CountdownHUD : BaseHUD
{
	#region Vars
	/// <summary>
	/// Nothing here assigns or reads this.
	/// </summary>
	private UILabel label;
	#endregion

	/// <summary>
	/// The games objects representing the various stages of the countdown.
	/// The Order of this objects matters and must be in this order: 3,2,1,GO 
	/// </summary>
	public GameObject[] countDownObjects;
	/// <summary>
	/// The <see cref="UISprite"/> that fills with color during the countdown stages.
	/// </summary>
	public UISprite filledSprite;
	/// <summary>
	/// The background <see cref="UISprite"/> for the UI.
	/// </summary>
	public UISprite background;

	/// <summary>
	/// The color to display during stage 3.
	/// </summary>
	public Color color3;
	/// <summary>
	/// The color to display during stage 2.
	/// </summary>
	public Color color2;
	/// <summary>
	/// The color to display during stage 1.
	/// </summary>
	public Color color1;
	/// <summary>
	/// The color to display during stage Go!.
	/// </summary>
	public Color colorGo;

	/// <summary>
	/// The current stage of the countdown.
	/// </summary>
	private int currentCount;

	/// <summary>
	/// Names of AudioManager sound groups: Beep0 plays on each of 3, 2 and 1, and Beep1 plays on
	/// Go.
	/// </summary>
	public string RaceStartBeep0 = "Race Start Beep 0";
	public string RaceStartBeep1 = "Race Start Beep 1";

	/// <summary>
	/// Starts the countdown.
	/// </summary>
	/// <returns>The countdown coroutine.</returns>
	public IEnumerator StartCountdown()
	{
		// Counts 3 down to 0 while countDownObjects is shown from index 0 (the 3) to 3 (GO).
		currentCount = 3;

		// Setup 3 UI
		background.gameObject.SetActive(true);
		background.color = color3;
		// The objects for earlier steps are never turned off, so the later objects must draw over
		// them.
		countDownObjects[3 - currentCount].SetActive(true);
		yield return new WaitForSeconds(.5f);

		// Setup 3/2 SFX
		AudioManager.Instance.PlaySoundGroup(RaceStartBeep0);
		filledSprite.gameObject.SetActive(true);
		filledSprite.color = color2;
		filledSprite.fillAmount = 0;
		// Each fill tween runs for 1 second, the same as the two 0.5-second waits in each step, so
		// the fill completes just as the next number appears.
		Go.to(filledSprite, 1, new GoTweenConfig().floatProp("fillAmount", 1));
		yield return new WaitForSeconds(.5f);

		// Setup 2/1 UI
		currentCount--;
		countDownObjects[3 - currentCount].SetActive(true);
		yield return new WaitForSeconds(.5f);

		// Setup 2/1 SFX
		AudioManager.Instance.PlaySoundGroup(RaceStartBeep0);
		background.color = color2;
		filledSprite.color = color1;
		filledSprite.fillAmount = 0;
		Go.to(filledSprite, 1, new GoTweenConfig().floatProp("fillAmount", 1));
		yield return new WaitForSeconds(.5f);

		// Setup 1/Go! UI
		currentCount--;
		countDownObjects[3 - currentCount].SetActive(true);
		yield return new WaitForSeconds(.5f);

		// Setup 1/Go! SFX
		AudioManager.Instance.PlaySoundGroup(RaceStartBeep0);
		background.color = color1;
		filledSprite.color = colorGo;
		filledSprite.fillAmount = 0;
		Go.to(filledSprite, 1, new GoTweenConfig().floatProp("fillAmount", 1));
		yield return new WaitForSeconds(.5f);

		// Setup Go! UI
		currentCount--;
		countDownObjects[3 - currentCount].SetActive(true);

		yield return new WaitForSeconds(.5f);

		// Setup Go! SFX
		background.color = colorGo;
		filledSprite.gameObject.SetActive(false);
		// The whole sequence takes 3.5 seconds; the object then turns itself off after another 1.5
		// seconds.
		AudioManager.Instance.PlaySoundGroup(RaceStartBeep1);

        // wait and clean up messy stuff
        StartCoroutine(this.Cleanup());
    }

    private IEnumerator Cleanup()
    {
        yield return new WaitForSeconds(1.5f);

        // Turn off THIS game object
        this.gameObject.SetActive(false);
	}
}
