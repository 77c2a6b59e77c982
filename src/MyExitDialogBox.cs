/*
 * Binds the exit dialog's two buttons. Each plays the click sound and calls GoBack on the screens
 * loader, and the exit button then calls Application.Quit, which Unity ignores when running in the
 * editor.
 */
using UnityEngine;

public class MyExitDialogBox : MonoBehaviour {
	public GameObject ExitButton;
	public GameObject BackButton;

	void Awake () {
		UIEventListener.Get (ExitButton).onClick = ExitButtonOnClick;
		UIEventListener.Get (BackButton).onClick = BackButtonOnClick;
	}

	public void ExitButtonOnClick (GameObject go) {
		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().GoBack ();
		Application.Quit();
	}

	public void BackButtonOnClick (GameObject go) {
		GameObject.Find ("SoundManager").GetComponent<MySoundManager> ().PlaySoundClick ();
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader>().GoBack ();
	}
}
