/*
 * Category selection screen. Each of the six category buttons, on click, plays the click sound,
 * saves its category number to player prefs and opens the stage selection screen, which reads that
 * saved number. The top bar is refreshed each time the screen is enabled, so the coin count shown
 * is current.
 */
using UnityEngine;

public class MyChooseCategoryManager : MonoBehaviour {
	public GameObject Category6Button;
	public GameObject Category1Button;
	public GameObject Category2Button;
	public GameObject Category3Button;
	public GameObject Category4Button;
	public GameObject Category5Button;
	
	// top bar data.
	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;
	
	/// <summary>
	/// Handlers are attached once in Awake; assigning onClick replaces any handler already on the
	/// button.
	/// </summary>
	void Awake() {
		UIEventListener.Get(Category6Button).onClick = Category6ButtonOnClick;
		UIEventListener.Get(Category1Button).onClick = Category1ButtonOnClick;
		UIEventListener.Get(Category2Button).onClick = Category2ButtonOnClick;
		UIEventListener.Get(Category3Button).onClick = Category3ButtonOnClick;
		UIEventListener.Get(Category4Button).onClick = Category4ButtonOnClick;
		UIEventListener.Get(Category5Button).onClick = Category5ButtonOnClick;
    }

	void OnEnable() {
		RefreshTopBarText();
	}

	private void RefreshTopBarText(){
		CategoryLabel.text = Localization.Get("AppName");
		LevelLabel.text = Localization.Get("ChooseCategory");
		// The coin total is read from saved prefs each time, so coins spent on other screens show
		// up here.
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}
    
	/// <summary>
	/// Each button saves the number in its own name, so Category6Button saves 6. The sound and
	/// screen managers are looked up by object name on every click, so objects named SoundManager
	/// and GameManager must exist in the scene.
	/// </summary>
	private void Category6ButtonOnClick(GameObject receivedObj){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveCategoryToPlay(6);
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
    }

	private void Category1ButtonOnClick(GameObject receivedObj){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveCategoryToPlay(1);

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}

	private void Category2ButtonOnClick(GameObject receivedObj){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveCategoryToPlay(2);

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}

	private void Category3ButtonOnClick(GameObject receivedObj){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveCategoryToPlay(3);

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}

	private void Category4ButtonOnClick(GameObject receivedObj){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveCategoryToPlay(4);

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}

	private void Category5ButtonOnClick(GameObject receivedObj){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveCategoryToPlay(5);

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
}
