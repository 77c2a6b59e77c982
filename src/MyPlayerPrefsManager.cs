/*
 * Wraps PlayerPrefs under fixed keys, so every reader and writer of the coins, the ad-free flag,
 * the current category, stage and level, and the daily coin date shares one key and one default.
 */
using UnityEngine;

/// <summary>
/// The player's progress and choices kept in PlayerPrefs.
/// </summary>
public static class MyPlayerPrefsManager
{
	public static int loadCoin()
	{
		// A player with no saved coins reads as 0.
		return PlayerPrefs.GetInt("Coin", 0);
	}

	public static void saveCoin(int coin)
	{
		PlayerPrefs.SetInt("Coin", coin);
	}

	public static int loadAdFree()
	{
		// An int flag that reads 0 when never saved.
		return PlayerPrefs.GetInt("AdFree", 0);
	}

	public static void saveAdFree(int adFree)
	{
		PlayerPrefs.SetInt("AdFree", adFree);
	}

	public static int loadCategoryToPlay()
	{
		// Category, stage and level default to 1, so a first start points at the first level.
		// MyQuestionManager reads all three again on every access.
		return PlayerPrefs.GetInt("CategoryToPlay", 1);
	}

	public static void saveCategoryToPlay(int category)
	{
		PlayerPrefs.SetInt("CategoryToPlay", category);
	}

	public static int loadStageToPlay()
	{
		return PlayerPrefs.GetInt("StageToPlay", 1);
	}

	public static void saveStageToPlay(int stage)
	{
		PlayerPrefs.SetInt("StageToPlay", stage);
	}

	public static int loadLevelToPlay()
	{
		return PlayerPrefs.GetInt("LevelToPlay", 1);
	}

	public static void saveLevelToPlay(int level)
	{
		PlayerPrefs.SetInt("LevelToPlay", level);
	}

	public static string loadDailyFreeCoinDate()
	{
		// MyScreensLoader compares this with today's "yyyy-MM-dd" text to decide whether to give
		// the daily coins.
		return PlayerPrefs.GetString("DailyFreeCoinDate", "");
	}

	public static void saveDailyFreeCoinDate(string date)
	{
		PlayerPrefs.SetString("DailyFreeCoinDate", date);
	}
}
