/*
 * Shows the level-completed dialog. On enable it grants 30 coins the first time the level is
 * recorded as solved and saves the total at once. It fills the answer, the localized explanation
 * and the coin label from the question manager, then clears the manager's option state and solve
 * hint. Next starts a coin-flight animation that redraws the top-bar counter in steps of ten. It
 * then calls GoBack on the screens loader and finally dialogBoxDelegate.
 */
using System.Collections;
using UnityEngine;

public class MyEndLevelDialogBoxManager : MonoBehaviour {
	public delegate void DialogBoxResultDelegate ();

	public GameObject NextButton;
	public UILabel LabelAnswer;
	public UILabel LabelExplanation;
	public UILabel LabelCoin;

	public GameObject Coin;
	public GameObject Coin_InitialPosition;
	public GameObject TopBarCoin;
	public UILabel LabelTopBarCoin;

	public MyQuestionManager QuestionManager;

	/// <summary>
	/// Coins granted on this opening, either 30 or 0. CoinAnimation uses it to rebuild the earlier
	/// total and to decide how many drops to run.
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
		// Clicks are refused while the dialog fills itself in; the flag is cleared at the end.
		clickDisabled = true;
		NextButton.GetComponent<UIButton> ().isEnabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundEndLevel ();

		if (!QuestionManager.VerifyIfSolvedLevelFromDB()) {
			QuestionManager.SaveNewSolvedLevelToDB ();

			AmountOfReceivedCoins = 30;

			MyPlayerPrefsManager.saveCoin (MyPlayerPrefsManager.loadCoin () + AmountOfReceivedCoins);
		} else {
			AmountOfReceivedCoins = 0;
		}

		LabelAnswer.text = QuestionManager.answerInString;

		// The explanation text follows a localized heading, a colon and a blank line.
		LabelExplanation.text = Localization.Get ("Explanation") + ":\n\n" + QuestionManager.explanation;

		LabelCoin.text = AmountOfReceivedCoins.ToString ();

		QuestionManager.removeOptionsState ();

		QuestionManager.removeSolveQuestionHint ();

		clickDisabled = false;
	}

	public void NextButtonOnClick (GameObject go) {
		if (clickDisabled) {
			return;
		}
		// Stays set after this click, so extra taps cannot start a second animation before the
		// dialog is enabled again.
		clickDisabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();

		StartCoroutine (CoinAnimation ());
	}

	private IEnumerator CoinAnimation () {
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = true;
		NextButton.GetComponent<UIButton> ().isEnabled = false;

		if (AmountOfReceivedCoins > 0) {
			// Each drop moves ten coins on the counter, so the number of drops is the reward
			// divided by ten: 30 gives three.
			int numberOfCoinsPerIteration = 10;

			// The reward was saved in OnEnable, so subtracting it recovers the count before it.
			// Example: a stored 230 gives 200, which is shown first. The label then shows 210 and
			// 220 after the first two drops, and 230 after the loop.
			int currentAmountOfCoin = MyPlayerPrefsManager.loadCoin () - AmountOfReceivedCoins;

			int numberOfIterations = AmountOfReceivedCoins / numberOfCoinsPerIteration;

			LabelTopBarCoin.text = currentAmountOfCoin.ToString ();

			Transform fromTransform = Coin_InitialPosition.transform;
			Coin.SetActive (true);
			Coin_InitialPosition.SetActive (true);

			for (int i = 1; i <= numberOfIterations; i++) {
				// Snaps the coin back to its start with a very short tween before each flight.
				TweenTransform.Begin (Coin, 0.01f, fromTransform);

				TweenTransform.Begin (Coin, 0.24f, fromTransform, TopBarCoin.transform);
				GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundCoinDrop ();
				yield return new WaitForSeconds (0.241f);

				// The label changes after the wait, as the coin lands. The last step is left to
				// the exact total written after the loop.
				if (i < numberOfIterations) {
					LabelTopBarCoin.text = ((currentAmountOfCoin) + (i * numberOfCoinsPerIteration)).ToString ();
				}
			}

			Coin.SetActive (false);
			Coin_InitialPosition.SetActive (false);
			LabelTopBarCoin.text = ((currentAmountOfCoin) + AmountOfReceivedCoins).ToString ();
			yield return new WaitForSeconds (0.1f);
		}

		NextButton.GetComponent<UIButton> ().isEnabled = true;
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = false;

		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().GoBack ();
		dialogBoxDelegate ();
	}
}
