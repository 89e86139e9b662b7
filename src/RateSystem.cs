/*
 * Asks the player for a store rating and records the answer in PlayerPrefs. RateOpen does nothing
 * once keyRated is non-zero. On iOS it chooses between the system review request and a native
 * popup, and on Android it spawns a prefab panel. RatedSuccessful, reached from the popup's RATED
 * result or from other scripts, raises keyRated so later prompts are skipped, then opens the
 * platform's store page.
 */
using UnityEngine;

public class RateSystem: MonoBehaviour {
	static string keyRated = "keyRated";
	static string keyNewRateTimes = "keyNewRateTimes";

	public static string title {get{return string.Empty;}}
	public static string message {get{return string.Empty;}}

	public static string textButtonNow {get{return string.Empty;}}
	public static string textButtonlater {get{return string.Empty;}}
	public static string textButtonNo {get{return string.Empty;}}

	public static void RateOpen(){
		if (PlayerPrefs.GetInt (RateSystem.keyRated) == 0)
		{
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					System.Version currentVersion = new System.Version (ISN_Device.CurrentDevice.SystemVersion);
					System.Version firstVersion = new System.Version ("10.3");
					// keyNewRateTimes starts at 0, so the system request is used while the count
					// is 0, 1 or 2. From the fourth prompt on iOS 10.3 or later, and for every
					// prompt on older versions, the popup is used instead.
					if (currentVersion >= firstVersion && PlayerPrefs.GetInt (keyNewRateTimes) < 3)
					{
						PlayerPrefs.SetInt (keyNewRateTimes, PlayerPrefs.GetInt (keyNewRateTimes) + 1);
						AppleNewRate ();
					} else {
						AppleRate ();
					}
					break;
				case RuntimePlatform.Android:
					AndroidRate ();
					break;
			}
		}
	}

	static void AppleNewRate(){
		SKStoreReviewController.RequestReview ();
	}

	/// <summary>
	/// Kept so the completion handler can unsubscribe itself from the same popup it was attached
	/// to.
	/// </summary>
	static IOSRateUsPopUp rate;
	static void AppleRate(){
		rate = IOSRateUsPopUp.Create (title, message, textButtonNow, textButtonlater, textButtonNo); 
		rate.OnComplete += OnCompleteAppleRate;
	}

	static void AndroidRate(){
		GameObject obj = Instantiate (Resources.Load ("Prefabs/AndroidRateAppPanel")) as GameObject;
	}

	public static void RatedSuccessful(){
		PlayerPrefs.SetInt(RateSystem.keyRated, PlayerPrefs.GetInt(RateSystem.keyRated)+1);
		OpenAppInMarket();
	}

	public static void OpenAppInMarket(){
		switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
				SA.IOSNative.System.SharedApplication.OpenUrl("itms-apps://itunes.apple.com/app/id" + IOSNativeSettings.Instance.AppleId + "?action=write-review");
				break;
			case RuntimePlatform.Android:
				MNAndroidNative.RedirectStoreRatingPage ("market://details?id=" + Application.identifier);
				break;
		}
	}

	static void OnCompleteAppleRate(IOSDialogResult result){
		rate.OnComplete -= OnCompleteAppleRate;

		switch (result)
		{
			case IOSDialogResult.RATED:
				RatedSuccessful ();
				break;
			case IOSDialogResult.REMIND:break;
			case IOSDialogResult.DECLINED:break;
		}
	}
}
