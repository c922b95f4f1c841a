using UnityEngine;

/// <summary>
/// Ad singleton. Rewarded videos are offered in a dialog, played through VungleController and,
/// when watched to the end, their reward goes to ServiceManager.Apply. Interstitials are skipped
/// once ad-free is owned; no interstitial network is wired in, so none is shown.
/// </summary>
public class AdController : MonoBehaviour
{
	/// <summary>
	/// How a video ended: success when it played, skipped when it was cut short or unavailable.
	/// </summary>
	public delegate void VideoCallback(bool success, bool skipped);

	// The boost reward has boost set; the coins reward carries its softCurrency.
	public Reward videoBoostReward;
	public Reward videoCoinsReward;

	public static AdController Instance { get; private set; }

	public bool canShowVideo
	{
		get { return VungleController.Instance != null && VungleController.Instance.canShowAdvert; }
	}

	void Awake()
	{
		if (Instance != null)
		{
			return;
		}

		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// The callback runs once the offer is declined or the video is over, whatever its outcome.
	/// </summary>
	public void ShowVideoForBoost(System.Action callback)
	{
		Dialogs.VideoAdForBoost(() => ShowVideo(videoBoostReward, callback, false), () => CancelVideo(videoBoostReward, callback));
		AnalyticsController.Instance.VideoAdvertPrompt(videoBoostReward.rewardId);
	}

	public void ShowVideoForCoins(System.Action callback)
	{
		Dialogs.VideoAdForFreeCoins(() => ShowVideo(videoCoinsReward, callback, true), () => CancelVideo(videoCoinsReward, callback), videoCoinsReward.softCurrency);
		AnalyticsController.Instance.VideoAdvertPrompt(videoCoinsReward.rewardId);
	}

	public void ShowLarge(CBLocation location)
	{
		if (ProfileManager.adFreeUnlocked)
		{
			return;
		}

		Debug.Log("No interstitial available at " + location);
	}

	void ShowVideo(Reward reward, System.Action callback, bool showCoinsDialog)
	{
		AnalyticsController.Instance.VideoAdvertView(reward.rewardId);
		VungleController.Instance.ShowAdvert((success, skipped) =>
		{
			if (success && !skipped)
			{
				ServiceManager.Apply(reward);
				if (showCoinsDialog)
				{
					Dialogs.ExtraCoinsComplete(reward);
				}
			}
			else
			{
				AnalyticsController.Instance.VideoAdvertSkip(reward.rewardId);
			}

			if (callback != null)
			{
				callback();
			}
		});
	}

	void CancelVideo(Reward reward, System.Action callback)
	{
		AnalyticsController.Instance.VideoAdvertCancel(reward.rewardId);
		if (callback != null)
		{
			callback();
		}
	}
}
