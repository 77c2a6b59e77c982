/*
 * Shows the game-completed dialog. Each time it is enabled, it re-enables Next, plays the end-game
 * sound and records the game as solved. Next plays a click, calls GoBack on the screens loader and
 * then dialogBoxDelegate, with no coin reward or animation.
 */
using UnityEngine;

public class MyEndGameDialogBoxManager : MonoBehaviour {
	public delegate void DialogBoxResultDelegate ();

	public GameObject NextButton;

	private bool clickDisabled;

	public MyQuestionManager QuestionManager;

	public DialogBoxResultDelegate dialogBoxDelegate;

	void Awake () {
		if (NextButton != null) {
			UIEventListener.Get (NextButton).onClick = NextButtonOnClick;
		}
	}

	private void OnEnable () {
		clickDisabled = true;
		NextButton.GetComponent<UIButton> ().isEnabled = true;

		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundEndGame ();

		QuestionManager.SaveNewSolvedGameToDB ();

		clickDisabled = false;
	}

	public void NextButtonOnClick (GameObject go) {
		clickDisabled = true;
		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().GoBack ();
		dialogBoxDelegate ();
	}
}
