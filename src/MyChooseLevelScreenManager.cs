/*
 * Builds the level selection list for the saved category and stage. Each time the screen is
 * enabled, or the app resumes, it refreshes the top bar, clears the grid and refills it from the
 * question database. Each level row gets one button, marked solved or not. A click recovers the
 * level from the button's name, saves it and opens the play screen.
 */
using UnityEngine;
using Mono.Data.Sqlite;

public class MyChooseLevelScreenManager : MonoBehaviour { 
	public GameObject LevelButtonWithNumber_Prefab;
	public GameObject LevelButtonWithImage_Prefab;

	// top bar data.
	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;
	
	private void OnApplicationPause(bool pause) {
		if (!pause) {
			OnEnable();
		}
	}

	void OnEnable(){
		RefreshTopBarText ();
		DestroyLevelButtons ();
		LoadLevelButtons ();
	}

	private void RefreshTopBarText(){
		CategoryLabel.text = Localization.Get("AppName");
		LevelLabel.text = Localization.Get("ChooseLevel");
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}

	private void DestroyLevelButtons() {
		GameObject gridGameObject = GameObject.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview/Grid");
		// Keeps removing child 0 until the grid reports no children, so it relies on each
		// destroyed child leaving the grid's child list at once.
		while (gridGameObject.transform.childCount > 0) {
			NGUITools.Destroy(gridGameObject.transform.GetChild (0).gameObject);
		}
		gridGameObject.GetComponent<UIGrid> ().Reposition ();
	}
	
	private void LoadLevelButtons() {
		int categoryToLoad = MyPlayerPrefsManager.loadCategoryToPlay();
		int stageToLoad = MyPlayerPrefsManager.loadStageToPlay();
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager (MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		SqliteDataReader reader;
		string query = "Select * from QUESTION where category=" + categoryToLoad +
					 " and stage=" + stageToLoad + " order by level";
		reader = myDatabaseManager.ExecuteQuery (query);
		GameObject gridGameObject = GameObject.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview/Grid");
		while (reader.Read()) {
			int readedLevel = int.Parse (reader ["level"].ToString ());
			GameObject levelGameObject = NGUITools.AddChild (gridGameObject, LevelButtonWithNumber_Prefab);
			levelGameObject.GetComponent<MyLevelButtonManager>().LevelText = readedLevel.ToString();
			// The name carries the level number offset by 6000, so level 7 becomes '6007', and
			// LevelButtonOnClick subtracts 6000 to get 7 back.
			levelGameObject.name = (6000 + readedLevel).ToString();
			UIEventListener.Get(levelGameObject).onClick = LevelButtonOnClick;
			if(MyDatabaseManager.VerifyIfSolvedLevelFromDB(categoryToLoad, stageToLoad , readedLevel)){
				levelGameObject.GetComponent<MyLevelButtonManager>().IsSolvedLevel = true;
			}else{
				levelGameObject.GetComponent<MyLevelButtonManager>().IsSolvedLevel = false;
			}
		}
		gridGameObject.GetComponent<UIGrid> ().Reposition ();

		GameObject scrollView = GameObject.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview");
		// Scrolls back to the start after the list is rebuilt.
		scrollView.GetComponent<UIScrollBar>().value = 0.0f;

		// The reader and connection are closed only after every row has been turned into a button.
		reader.Close ();
		myDatabaseManager.CloseSqlConnection ();
	}
	
	private void LevelButtonOnClick(GameObject ReceivedGO) {
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveLevelToPlay((int.Parse(ReceivedGO.name) - 6000));
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.PlayScreen);
	}
}
