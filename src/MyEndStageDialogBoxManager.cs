/*
 * Shows the reward dialog for a finished stage. Each time it is enabled, it grants 100 coins the
 * first time the stage is recorded as solved, or 0 otherwise, and saves the new total straight
 * away. Pressing Next plays a four-drop coin animation that only updates the top-bar label, since
 * storage already holds the new amount. Afterwards it calls GoBack on the screens loader and
 * invokes dialogBoxDelegate. clickDisabled ensures only one click per opening starts the
 * animation.
 */
using System.Collections;
using UnityEngine;

public class MyEndStageDialogBoxManager : MonoBehaviour {
	public delegate void DialogBoxResultDelegate ();

	public GameObject NextButton;
	public UILabel LabelCoin;

	public GameObject Coin;
	public GameObject Coin_InitialPosition;
	public GameObject TopBarCoin;
	public UILabel LabelTopBarCoin;

	public MyQuestionManager QuestionManager;

	/// <summary>
	/// Either 100 or 0 for this opening. CoinAnimation uses it both as the skip test and to compute
	/// the earlier total.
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
		// Blocks clicks until the reward has been decided and saved.
		clickDisabled = true;
		NextButton.GetComponent<UIButton> ().isEnabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundEndStage ();

		if (!QuestionManager.VerifyIfSolvedStageFromDB ()) {
			// The stage is marked solved before coins are added, so a later opening for the same
			// stage finds it solved and grants 0.
			QuestionManager.SaveNewSolvedStageToDB ();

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
		// Left set after this click; only the next OnEnable clears it.
		clickDisabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();

		StartCoroutine (CoinAnimation ());
	}

	private IEnumerator CoinAnimation () {
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = true;
		NextButton.GetComponent<UIButton> ().isEnabled = false;

		if (AmountOfReceivedCoins > 0) {
			int numberOfIterationsAnimation = 4;

			// Coins were saved in OnEnable, so the shown count is rebuilt by subtraction. Example:
			// a stored 1100 gives 1000, and the label then shows 1025, 1050 and 1075.
			int currentAmountOfCoin = MyPlayerPrefsManager.loadCoin () - AmountOfReceivedCoins;

			int coinsPerAnimation = AmountOfReceivedCoins / numberOfIterationsAnimation;

			Transform fromTransform = Coin_InitialPosition.transform;
			Coin.SetActive (true);
			Coin_InitialPosition.SetActive (true);

			for (int i = 1; i <= numberOfIterationsAnimation; i++) {
				TweenTransform.Begin (Coin, 0f, fromTransform);
				TweenTransform.Begin (Coin, 0.24f, fromTransform, TopBarCoin.transform);
				GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundCoinDrop ();
				// The fourth step is skipped because the line after the loop writes the exact
				// total, covering any remainder from the integer division.
				if (i < numberOfIterationsAnimation) {
					LabelTopBarCoin.text = (currentAmountOfCoin + (i * coinsPerAnimation)).ToString ();
				}
				yield return new WaitForSeconds (0.241f);
			}

			Coin.SetActive (false);
			Coin_InitialPosition.SetActive (false);
			LabelTopBarCoin.text = ((currentAmountOfCoin) + AmountOfReceivedCoins).ToString ();
			yield return new WaitForSeconds (0.1f);
		}

		// The busy flag is lowered before GoBack, and the delegate runs after the screen change.
		NextButton.GetComponent<UIButton> ().isEnabled = true;
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = false;

		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().GoBack ();
		dialogBoxDelegate.Invoke();
	}
}
