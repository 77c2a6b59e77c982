/*
 * Holds the database file names, the coin amounts and the coin pack prices. Both connection
 * strings are built on every read from Application.persistentDataPath, which HostScene.Build sets
 * before any component starts.
 */
using UnityEngine;

/// <summary>
/// Game-wide constants. The connection strings are read when used, so that they follow
/// Application.persistentDataPath.
/// </summary>
public class MyGameConstants
{
	public const string DB_FILE_QUESTION = "question.db";
	public const string DB_FILE_GAMESTATE = "gamestate.db";

	public static string DB_CONNECTION_STRING_FILE_QUESTION
	{
		// For example, a persistentDataPath of /x/data gives "URI=file:/x/data/question.db".
		get { return "URI=file:" + Application.persistentDataPath + "/" + DB_FILE_QUESTION; }
	}

	public static string DB_CONNECTION_STRING_FILE_GAMESTATE
	{
		get { return "URI=file:" + Application.persistentDataPath + "/" + DB_FILE_GAMESTATE; }
	}

	/// <summary>
	/// Added by MyScreensLoader.GiveDailyFreeCoin at most once per calendar day.
	/// </summary>
	public const int DAILY_FREE_COIN_AMOUNT = 30;
	/// <summary>
	/// Cost of showing a level's answer in MyQuestionManager.HintButtonOnClick. The player needs at
	/// least this many coins.
	/// </summary>
	public const int SOLVE_QUESTION_HINT_PRICE = 50;
	/// <summary>
	/// Granted by MyVideoAdManager.giveCoinsForPlayingVideo for each video.
	/// </summary>
	public const int VIDEO_COIN_AMOUNT = 20;

	/// <summary>
	/// Pack amounts pair by number with the price texts below. The prices are display strings, not
	/// numbers.
	/// </summary>
	public const int COIN_PACK1_COIN_AMOUNT = 100;
	public const int COIN_PACK2_COIN_AMOUNT = 300;
	public const int COIN_PACK3_COIN_AMOUNT = 700;
	public const int COIN_PACK4_COIN_AMOUNT = 1500;
	public const int COIN_PACK5_COIN_AMOUNT = 4000;
	public const string COIN_PACK1_DEFAULT_PRICE = "$0.99";
	public const string COIN_PACK2_DEFAULT_PRICE = "$1.99";
	public const string COIN_PACK3_DEFAULT_PRICE = "$3.99";
	public const string COIN_PACK4_DEFAULT_PRICE = "$6.99";
	public const string COIN_PACK5_DEFAULT_PRICE = "$14.99";
}
