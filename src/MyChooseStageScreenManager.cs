/*
 * Builds the stage-selection list for the category saved in player prefs. Each time the screen is
 * enabled or the app resumes, it refreshes the top bar, clears the grid and creates one button per
 * STAGE row for that category. A stage is unlocked when the number of solved levels in the whole
 * category reaches the stage's levels_to_unlock value. Unlocked buttons show solved/total progress
 * and take clicks; locked ones show the requirement. Each button name stores 5000 plus the stage
 * number, which the click handler decodes.
 */
using UnityEngine;

public class MyChooseStageScreenManager : MonoBehaviour
{
	public GameObject EnabledStageButton_Prefab;
	public GameObject DisabledStageButton_Prefab;
	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;

	private void OnEnable()
	{
		RefreshTopBarText();
		DestroyStageButtons();
		LoadStageButtons();
	}

	/// <summary>
	/// Resuming runs the whole OnEnable refresh again, so the coin total and unlock state pick up
	/// changes made while the app was paused.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
			OnEnable();
	}

	private void RefreshTopBarText()
	{
		CategoryLabel.text = Localization.Get("AppName");
		LevelLabel.text = Localization.Get("ChooseStage");
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}

	private void DestroyStageButtons()
	{
		GameObject Grid = GameObject.Find("/UI Root/Camera/ChooseStageScreen/Scrollview/Grid");
		// The loop keeps removing child 0 until the count is zero, so it only ends if destroying a
		// child takes it out of the grid right away.
		while (Grid.transform.childCount > 0)
		{	
			NGUITools.Destroy(Grid.transform.GetChild(0).gameObject);
		}
		Grid.GetComponent<UIGrid>().Reposition();
	}

	private void LoadStageButtons()
	{	
		// This single total counts solved levels in every stage of the category; each stage is
		// compared with it. With 12 solved, a stage needing 10 unlocks and one needing 15 stays
		// locked.
		int categoryToPlay = MyPlayerPrefsManager.loadCategoryToPlay();

		//Database (GameState) - get the number of finished levels in the category to verify the button collor
		int finishedLevelsInCategory = 0;
		MyDatabaseManager myDBM = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		string sqlQuery = "Select COUNT(*) as NumberOfRows from SOLVEDLEVELS where category="
			+ categoryToPlay + " order by stage";
		Mono.Data.Sqlite.SqliteDataReader dr = myDBM.ExecuteQuery(sqlQuery);
		dr.Read();
		finishedLevelsInCategory = int.Parse(dr["NumberOfRows"].ToString());
		dr.Close();
		myDBM.CloseSqlConnection();
		
		//Database (Question) - reading the category's stages (levels to unlock) to generate the number of buttons
		myDBM = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		sqlQuery = "Select * from STAGE where category="
			+ categoryToPlay + " order by stage";
		dr = myDBM.ExecuteQuery(sqlQuery);
		
		//findind the grid on screen
		GameObject MyGrid = GameObject.Find("/UI Root/Camera/ChooseStageScreen/Scrollview/Grid");
		
		//instantiate the buttons into grid
		while (dr.Read())
		{
			int levels_to_unlock = int.Parse(dr["levels_to_unlock"].ToString());
			int MyStage = int.Parse(dr["stage"].ToString());
			if (levels_to_unlock <= finishedLevelsInCategory)
			{
				GameObject MyEnabledButton = NGUITools.AddChild(MyGrid, EnabledStageButton_Prefab) as GameObject;
				// For stage 3 the name is "5003"; StageButtonOnClick subtracts 5000 to get 3 back.
				MyEnabledButton.name = (5000 + MyStage).ToString();
				UIEventListener.Get(MyEnabledButton).onClick = StageButtonOnClick;
				MyStageButtonManager myStageButtonManager = MyEnabledButton.GetComponent<MyStageButtonManager>();
				myStageButtonManager.StageText = Localization.Get("Stage") + " " + MyStage.ToString();
				int stageLevelLocksTo = MyDatabaseManager.LoadNumberOfLevelsFromDB(categoryToPlay, MyStage);
				int levelsSolvedInStage = MyDatabaseManager.GetNumberOfSolvedLevelFromDB(categoryToPlay, MyStage);
				// The float casts avoid integer division: 4 solved out of 10 gives 0.4 rather than
				// 0.
				myStageButtonManager.StageProgressValue = (float) levelsSolvedInStage/(float) stageLevelLocksTo;
				myStageButtonManager.StageProgressBarText = levelsSolvedInStage.ToString() + "/" + stageLevelLocksTo.ToString();
				if (levelsSolvedInStage == stageLevelLocksTo)
					myStageButtonManager.Solved = true;
				else
					myStageButtonManager.Solved = false;
			}
			else
			{
				GameObject MyDisabledButton = NGUITools.AddChild(MyGrid, DisabledStageButton_Prefab) as GameObject;
				MyDisabledButton.name = (5000 + MyStage).ToString();
				MyStageButtonManager myStageButtonManager = MyDisabledButton.GetComponent<MyStageButtonManager>();
				myStageButtonManager.StageText = Localization.Get("Stage") + " " + MyStage.ToString();
				myStageButtonManager.StageProgressValue = 0;
				// The LockedUntil text is a format string that receives the unlock threshold as
				// its first argument.
				myStageButtonManager.StageProgressBarText = string.Format(Localization.Get("LockedUntil"),levels_to_unlock);
				myStageButtonManager.Solved = true;
			}
		}
		//Positioning the buttons
		MyGrid.GetComponent<UIGrid>().Reposition();

		//Resetting scroll position
		GameObject MyScrollview = GameObject.Find("/UI Root/Camera/ChooseStageScreen/Scrollview");
		MyScrollview.GetComponent<UIScrollBar>().value = 0f;

		//Closing Database (Question) connection
		dr.Close();
		myDBM.CloseSqlConnection();
	}

	private void StageButtonOnClick(GameObject ReceivedGO)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		// Only unlocked buttons register this handler, so every name parsed here was set as 5000
		// plus a stage.
		int MyStageToPlay = int.Parse(ReceivedGO.name) - 5000;
		MyPlayerPrefsManager.saveStageToPlay(MyStageToPlay);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseLevelScreen);
	}
}
