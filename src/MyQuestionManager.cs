/*
 * Each time PlayScreen is enabled, loads the current level's row from the question database, fills
 * the labels, and disables the options already tried wrong on that level. A click on the right
 * option opens the end-level dialog. A wrong one disables its button and appends its index to a
 * per-level PlayerPrefs string. The hint button spends coins to show the answer. When each end
 * dialog closes, solved counts from MyDatabaseManager decide whether to open the next dialog
 * (stage, category, game) or to go back and show an interstitial. Category, stage and level are
 * reread from PlayerPrefs on every use, so the per-level keys follow whatever was saved last.
 */
using System;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// On the PlayScreen object. Shows the chosen level's question and its four options, keeps the
/// wrong options that were tried and the bought answer until the level is solved, and leads from
/// each end dialog to the next one or back to the level list.
/// </summary>
public class MyQuestionManager : MonoBehaviour
{
	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;
	public UILabel QuestionLabel;
	public UILabel HintLabel;
	public GameObject Option1Button;
	public GameObject Option2Button;
	public GameObject Option3Button;
	public GameObject Option4Button;
	public UILabel Option1Label;
	public UILabel Option2Label;
	public UILabel Option3Label;
	public UILabel Option4Label;
	public GameObject HintButton;
	public MyEndLevelDialogBoxManager EndLevelDialogBox;
	public MyEndStageDialogBoxManager EndStageDialogBox;
	public MyEndCategoryDialogBoxManager EndCategoryDialogBox;
	public MyEndGameDialogBoxManager EndGameDialogBox;
	public MyAdNetworkSelectManager AdNetworkSelectManager;

	/// <summary>
	/// Set in OnEnable and compared with the option label texts to recognise the right answer.
	/// </summary>
	public string answerInString;
	public string explanation;

	/// <summary>
	/// Built in Awake in the order 1 to 4. A button's index in this array is the digit stored in
	/// the options state.
	/// </summary>
	private GameObject[] optionButtons;
	private UILabel[] optionLabels;

	/// <summary>
	/// Reread from PlayerPrefs on each access, never cached.
	/// </summary>
	private int category { get { return MyPlayerPrefsManager.loadCategoryToPlay(); } }
	private int stage { get { return MyPlayerPrefsManager.loadStageToPlay(); } }
	private int level { get { return MyPlayerPrefsManager.loadLevelToPlay(); } }

	// The tried wrong options and the bought answer are kept per level.
	private string OptionsStateKey { get { return "OptionsState_" + category + "_" + stage + "_" + level; } }
	/// <summary>
	/// For example, category 2, stage 1, level 5 gives "SolveQuestionHint_2_1_5".
	/// </summary>
	private string SolveQuestionHintKey { get { return "SolveQuestionHint_" + category + "_" + stage + "_" + level; } }

	/// <summary>
	/// Needs the Option, HintButton and dialog fields already set. It registers the click handlers
	/// once and links each end dialog's close back to this component.
	/// </summary>
	private void Awake()
	{
		optionButtons = new GameObject[] { Option1Button, Option2Button, Option3Button, Option4Button };
		optionLabels = new UILabel[] { Option1Label, Option2Label, Option3Label, Option4Label };
		foreach (GameObject optionButton in optionButtons)
		{
			UIEventListener.Get(optionButton).onClick = OptionButtonOnClick;
		}
		UIEventListener.Get(HintButton).onClick = HintButtonOnClick;

		// Closing each dialog runs the next step of the chain level, stage, category, game.
		EndLevelDialogBox.dialogBoxDelegate = EndLevelDialogBoxClosed;
		EndStageDialogBox.dialogBoxDelegate = EndStageDialogBoxClosed;
		EndCategoryDialogBox.dialogBoxDelegate = EndCategoryDialogBoxClosed;
		EndGameDialogBox.dialogBoxDelegate = EndGameDialogBoxClosed;
	}

	private void OnEnable()
	{
		MyDatabaseManager dbM_question = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		SqliteDataReader dr_question = dbM_question.SelectWhere("QUESTION",
			new string[] { "question", "answer", "explanation", "option1", "option2", "option3", "option4" },
			new string[] { "category", "stage", "level" },
			new string[] { "=", "=", "=" },
			new string[] { category.ToString(), stage.ToString(), level.ToString() });
		// Only the first matching row is read.
		dr_question.Read();
		QuestionLabel.text = dr_question["question"].ToString();
		answerInString = dr_question["answer"].ToString();
		explanation = dr_question["explanation"].ToString();
		// A string of option indexes. For example, "02" means options 1 and 3 were tried wrong.
		string optionsState = PlayerPrefs.GetString(OptionsStateKey, "");
		for (int i = 0; i < optionButtons.Length; i++)
		{
			optionLabels[i].text = dr_question["option" + (i + 1)].ToString();
			// A button stays enabled only when its index digit is absent from the state string.
			optionButtons[i].GetComponent<UIButton>().isEnabled = !optionsState.Contains(i.ToString());
		}
		dr_question.Close();
		dbM_question.CloseSqlConnection();

		// Records this level as the last one played each time the screen opens.
		MyDatabaseManager.SaveLastPlayLevelToDB(category, stage, level);

		// While the level's hint flag is 1, the bought answer is shown again on every reopening.
		HintLabel.text = PlayerPrefs.GetInt(SolveQuestionHintKey, 0) == 1 ? answerInString : "";
		CategoryLabel.text = Localization.Get("AppName");
		LevelLabel.text = Localization.Get("Level") + " " + level;
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}

	private void OptionButtonOnClick(GameObject receivedGO)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		// Gives 0 to 3, the clicked button's place in optionButtons.
		int option = Array.IndexOf(optionButtons, receivedGO);
		// An exact text comparison, so the answer column must equal one option's text.
		if (optionLabels[option].text == answerInString)
		{
			ScreensLoader.OpenSpecificScreen(MyScreensEnum.EndLevelDialogBox);
		}
		else
		{
			receivedGO.GetComponent<UIButton>().isEnabled = false;
			// Appends the digit. For example, a wrong click on option 3 after state "0" gives
			// "02".
			PlayerPrefs.SetString(OptionsStateKey, PlayerPrefs.GetString(OptionsStateKey, "") + option);
		}
	}

	/// <summary>
	/// Shows the answer for a price in coins; with too few coins only a toast says so.
	/// </summary>
	private void HintButtonOnClick(GameObject receivedGO)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		// Once the answer is bought for this level, further clicks neither charge nor change
		// anything.
		if (PlayerPrefs.GetInt(SolveQuestionHintKey, 0) == 1)
			return;
		int coins = MyPlayerPrefsManager.loadCoin();
		// For example, 49 coins is below the price of 50 and only shows the toast. 50 coins buys
		// the hint and leaves 0.
		if (coins < MyGameConstants.SOLVE_QUESTION_HINT_PRICE)
		{
			ScreensLoader.OpenToastMessage(string.Format(Localization.Get("NotEnoughCoins"), MyGameConstants.SOLVE_QUESTION_HINT_PRICE));
			return;
		}
		MyPlayerPrefsManager.saveCoin(coins - MyGameConstants.SOLVE_QUESTION_HINT_PRICE);
		PlayerPrefs.SetInt(SolveQuestionHintKey, 1);
		HintLabel.text = answerInString;
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}

	/// <summary>
	/// Clears the tried options of the level that PlayerPrefs names at the moment of the call.
	/// </summary>
	public void removeOptionsState()
	{
		PlayerPrefs.SetString(OptionsStateKey, "");
	}

	/// <summary>
	/// Clears the bought-answer flag of the level that PlayerPrefs names at the moment of the call.
	/// </summary>
	public void removeSolveQuestionHint()
	{
		PlayerPrefs.SetInt(SolveQuestionHintKey, 0);
	}

	/// <summary>
	/// These wrappers pass the current category, stage and level to the matching MyDatabaseManager
	/// methods.
	/// </summary>
	public bool VerifyIfSolvedLevelFromDB()
	{
		return MyDatabaseManager.VerifyIfSolvedLevelFromDB(category, stage, level);
	}

	public void SaveNewSolvedLevelToDB()
	{
		MyDatabaseManager.SaveNewSolvedLevelToDB(category, stage, level);
	}

	public bool VerifyIfSolvedStageFromDB()
	{
		return MyDatabaseManager.VerifyIfSolvedStageFromDB(category, stage);
	}

	public void SaveNewSolvedStageToDB()
	{
		MyDatabaseManager.SaveNewSolvedStageToDB(category, stage);
	}

	public bool VerifyIfSolvedCategoryFromDB()
	{
		return MyDatabaseManager.VerifyIfSolvedCategoryFromDB(category);
	}

	public void SaveNewSolvedCategoryToDB()
	{
		MyDatabaseManager.SaveNewSolvedCategoryToDB(category);
	}

	public void SaveNewSolvedGameToDB()
	{
		// Opens its own connection to the game-state database and inserts one SolvedGame row
		// holding the local time as "yyyy-MM-dd HH:mm:ss". MyScreensLoader creates that table on
		// the first start.
		SqliteConnection connection = new SqliteConnection(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		connection.Open();
		SqliteCommand command = connection.CreateCommand();
		command.CommandText = "Insert into SolvedGame (solved_on) values (@solvedOn)";
		command.Parameters.AddWithValue("@solvedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		command.ExecuteNonQuery();
		connection.Close();
	}

	private MyScreensLoader ScreensLoader
	{
		// Looked up on each use. GameObject.Find finds GameManager only while it is active.
		get { return GameObject.Find("GameManager").GetComponent<MyScreensLoader>(); }
	}

	private void EndLevelDialogBoxClosed()
	{
		// For example, with 10 of 10 levels solved and the stage not yet in the solved stages, the
		// end-stage dialog opens. Otherwise the player goes back a screen and an interstitial is
		// requested.
		if (MyDatabaseManager.GetNumberOfSolvedLevelFromDB(category, stage) == MyDatabaseManager.LoadNumberOfLevelsFromDB(category, stage)
			&& !VerifyIfSolvedStageFromDB())
		{
			ScreensLoader.OpenSpecificScreen(MyScreensEnum.EndStageDialogBox);
		}
		else
		{
			ScreensLoader.GoBack();
			AdNetworkSelectManager.ShowInterstitial();
		}
	}

	private void EndStageDialogBoxClosed()
	{
		// For example, 5 of 5 stages solved opens the end-category dialog. Otherwise the player
		// goes back a screen.
		if (MyDatabaseManager.GetNumberOfSolvedStagesFromDB(category) == MyDatabaseManager.LoadNumberOfStagesFromDB(category))
			ScreensLoader.OpenSpecificScreen(MyScreensEnum.EndCategoryDialogBox);
		else
			ScreensLoader.GoBack();
	}

	private void EndCategoryDialogBoxClosed()
	{
		// The end-game dialog opens only when the solved category count equals the category count.
		if (MyDatabaseManager.GetNumberOfSolvedCategoriesFromDB() == MyDatabaseManager.LoadNumberOfCategoriesFromDB())
			ScreensLoader.OpenSpecificScreen(MyScreensEnum.EndGameDialogBox);
		else
			ScreensLoader.GoBack();
	}

	private void EndGameDialogBoxClosed()
	{
		// The game dialog ends the chain, so only going back remains.
		ScreensLoader.GoBack();
	}
}
