/*
 * Shows the reward dialog for a finished category. Each time it is enabled, it plays the end sound
 * and grants 100 coins the first time the category is recorded as solved, or 0 otherwise. The new
 * total is saved immediately. The Next button then runs a coin-flight animation that only redraws
 * the top-bar counter, because the coins are already stored. After the animation it calls GoBack
 * on the screens loader and then dialogBoxDelegate. clickDisabled guards the button from enable
 * until the first accepted click.
 */
using System.Collections;
using UnityEngine;

public class MyEndCategoryDialogBoxManager : MonoBehaviour {
	public delegate void DialogBoxResultDelegate ();

	public GameObject NextButton;
	public UILabel LabelCoin;

	public GameObject Coin;
	public GameObject Coin_InitialPosition;
	public GameObject TopBarCoin;
	public UILabel LabelTopBarCoin;

	public MyQuestionManager QuestionManager;

	/// <summary>
	/// Coins granted on this opening, either 100 or 0. CoinAnimation reads it to rebuild the total
	/// shown before the reward.
	/// </summary>
	private int AmountOfReceivedCoins;

	private bool clickDisabled;

	public DialogBoxResultDelegate dialogBoxDelegate;

	void Awake () {
		if (NextButton != null) {
			UIEventListener.Get (NextButton).onClick = NextButtonOnClick;
		}
	}

	private void OnEnable () {
		// Clicks are refused until the setup below finishes; the flag is cleared at the end of
		// OnEnable.
		clickDisabled = true;
		NextButton.GetComponent<UIButton> ().isEnabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundEndCategory ();

		if (!QuestionManager.VerifyIfSolvedCategoryFromDB ()) {
			// The category is saved as solved before the coins are added, so reopening the dialog
			// for the same category finds it solved and grants nothing.
			QuestionManager.SaveNewSolvedCategoryToDB ();

			AmountOfReceivedCoins = 100;

			MyPlayerPrefsManager.saveCoin (MyPlayerPrefsManager.loadCoin () + AmountOfReceivedCoins);
			LabelCoin.text = AmountOfReceivedCoins.ToString ();
		} else {
			LabelCoin.text = "0";
			AmountOfReceivedCoins = 0;
		}

		clickDisabled = false;
	}

	public void NextButtonOnClick (GameObject go) {
		if (clickDisabled) {
			return;
		}
		// Stays set after this click, so further taps are ignored until the dialog is enabled
		// again.
		clickDisabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();

		StartCoroutine (CoinAnimation ());
	}

	private IEnumerator CoinAnimation () {
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = true;
		NextButton.GetComponent<UIButton> ().isEnabled = false;

		if (AmountOfReceivedCoins > 0) {
			int numberOfIterationsAnimation = 4;

			// The reward is already saved, so subtracting it gives the count from before. Example:
			// a stored 600 gives 500, and the label then shows 525, 550 and 575 over the first
			// three drops.
			int currentAmountOfCoin = MyPlayerPrefsManager.loadCoin () - AmountOfReceivedCoins;

			int coinsPerAnimation = AmountOfReceivedCoins / numberOfIterationsAnimation;

			Transform fromTransform = Coin_InitialPosition.transform;
			Coin.SetActive (true);
			Coin_InitialPosition.SetActive (true);

			for (int i = 1; i <= numberOfIterationsAnimation; i++) {
				TweenTransform.Begin (Coin, 0f, fromTransform);
				TweenTransform.Begin (Coin, 0.24f, fromTransform, TopBarCoin.transform);
				GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundCoinDrop ();
				// The last step is skipped here because the line after the loop writes the exact
				// total. That also covers any remainder left by the integer division.
				if (i < numberOfIterationsAnimation) {
					LabelTopBarCoin.text = ((currentAmountOfCoin) + (i * coinsPerAnimation)).ToString ();
				}
				yield return new WaitForSeconds (0.241f);
			}

			Coin.SetActive (false);
			Coin_InitialPosition.SetActive (false);
			LabelTopBarCoin.text = ((currentAmountOfCoin) + AmountOfReceivedCoins).ToString ();
			yield return new WaitForSeconds (0.1f);
		}

		// The button is re-enabled and the busy flag lowered before GoBack; the delegate runs
		// last.
		NextButton.GetComponent<UIButton> ().isEnabled = true;
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = false;

		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().GoBack ();
		dialogBoxDelegate ();
	}
}
