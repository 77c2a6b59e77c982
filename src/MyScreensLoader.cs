using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// On the GameManager object. Creates the databases on the first start, gives the daily free
/// coins, and opens and closes the screens and dialogs under "UI Root/Camera", keeping a stack.
/// </summary>
public class MyScreensLoader : MonoBehaviour
{
	public UILabel ToastLabel;

	/// <summary>
	/// Set while a screen runs its animation; screens are neither opened nor closed meanwhile.
	/// </summary>
	public bool IsBusyCurrentScreenByScreen;

	private readonly List<GameObject> openScreens = new List<GameObject>();

	private void Start()
	{
		CreateDatabasesIfMissing();
		OpenSpecificScreen(MyScreensEnum.ChooseCategoryScreen);
		GiveDailyFreeCoin();
	}

	private void CreateDatabasesIfMissing()
	{
		if (!File.Exists(Path.Combine(Application.persistentDataPath, MyGameConstants.DB_FILE_QUESTION)))
		{
			MyDatabaseManager dbM_question = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
			foreach (string statement in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "QuestionDatabase.sql")))
			{
				if (statement.Trim().Length > 0)
					dbM_question.ExecuteQuery(statement).Close();
			}
			dbM_question.CloseSqlConnection();
		}
		if (!File.Exists(Path.Combine(Application.persistentDataPath, MyGameConstants.DB_FILE_GAMESTATE)))
		{
			MyDatabaseManager dbM_game_state = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
			string[] levelColumns = { "category", "stage", "level" };
			string[] levelTypes = { "INTEGER", "INTEGER", "INTEGER" };
			dbM_game_state.CreateTable("SOLVEDLEVELS", levelColumns, levelTypes).Close();
			dbM_game_state.CreateTable("LASTPLAYLEVEL", levelColumns, levelTypes).Close();
			dbM_game_state.CreateTable("SolvedStages", new string[] { "category", "stage" }, new string[] { "INTEGER", "INTEGER" }).Close();
			dbM_game_state.CreateTable("SolvedCategories", new string[] { "category" }, new string[] { "INTEGER" }).Close();
			dbM_game_state.CreateTable("SolvedGame", new string[] { "solved_on" }, new string[] { "TEXT" }).Close();
			dbM_game_state.CloseSqlConnection();
		}
	}

	/// <summary>
	/// Once a calendar day the player gets the free coins that the daily dialog shows.
	/// </summary>
	private void GiveDailyFreeCoin()
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (MyPlayerPrefsManager.loadDailyFreeCoinDate() == today)
			return;
		MyPlayerPrefsManager.saveDailyFreeCoinDate(today);
		MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin() + MyGameConstants.DAILY_FREE_COIN_AMOUNT);
		OpenSpecificScreen(MyScreensEnum.DailyFreeCoinDialogBox);
	}

	public void OpenSpecificScreen(MyScreensEnum screen)
	{
		if (IsBusyCurrentScreenByScreen)
			return;
		if (openScreens.Count > 0)
			openScreens[openScreens.Count - 1].SetActive(false);
		GameObject screenObject = GameObject.Find("/UI Root/Camera").transform.Find(screen.ToString()).gameObject;
		openScreens.Add(screenObject);
		screenObject.SetActive(true);
	}

	public void GoBack()
	{
		if (IsBusyCurrentScreenByScreen || openScreens.Count < 2)
			return;
		openScreens[openScreens.Count - 1].SetActive(false);
		openScreens.RemoveAt(openScreens.Count - 1);
		openScreens[openScreens.Count - 1].SetActive(true);
	}

	public void OpenToastMessage(string message)
	{
		ToastLabel.text = message;
		Debug.Log("Toast: " + message);
	}
}
