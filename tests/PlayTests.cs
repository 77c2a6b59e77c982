/*
 * Plays levels end to end from the level list: answering options, the end-of-level, stage,
 * category and game dialogs with their coin rewards, hints, the daily free coins and the exit
 * dialog. Open clicks through the category, stage (5000 +) and level (6000 +) buttons. Solve
 * records a level as solved without playing it. Rewards are checked against the 30 coins a fresh
 * start grants, and replaying a solved level is expected to pay nothing.
 */
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class PlayTests : TestScene
{
	private void Open(int category, int stage, int level)
	{
		Run("click Category" + category + "Button", "click " + (5000 + stage), "click " + (6000 + level));
	}

	private static void Solve(int category, int stage, int level)
	{
		MyDatabaseManager.SaveNewSolvedLevelToDB(category, stage, level);
	}

	[Fact]
	public void DailyFreeCoin_GivesThirtyOnceACalendarDay()
	{
		// Starting with the dialog left open shows the 30 coin reward. A second start on the same
		// day shows no dialog and adds nothing, while an earlier stored date brings it back: 30 +
		// 30 = 60.
		Start(false);
		Assert.True(Active("DailyFreeCoinDialogBox"));
		Assert.Equal("+30", Label("DailyFreeCoinDialogBox/LabelFreeCoin"));
		Assert.Equal(30, Coins);
		Run("click CloseButton");
		Assert.True(Active("ChooseCategoryScreen"));

		Start(false);
		Assert.False(Active("DailyFreeCoinDialogBox"));
		Assert.Equal(30, Coins);

		MyPlayerPrefsManager.saveDailyFreeCoinDate("2000-01-01");
		Start(false);
		Assert.True(Active("DailyFreeCoinDialogBox"));
		Assert.Equal(60, Coins);
	}

	[Fact]
	public void Level_WrongOptionStaysDisabledUntilSolved_AndTheRightOneRewardsOnlyTheFirstTime()
	{
		Start();
		Open(2, 1, 1);
		Assert.Equal("How many planets are there in the solar system?", Label("PlayScreen/QuestionLabel"));
		Assert.Equal("7", Label("Option1Button/Option1Label"));
		Assert.Equal("Level 1", Label("PlayScreen/LevelLabel"));

		// The wrong answer 7 stays disabled after leaving the level and opening it again.
		Run("click Option1Button", "call GameManager GoBack", "click 6001");
		Assert.Contains("Option1Button is disabled", Run("click Option1Button"));

		// The right answer 8 pays 30: 30 + 30 = 60.
		Run("click Option2Button");
		Assert.True(Active("EndLevelDialogBox"));
		Assert.Equal("8", Label("EndLevelDialogBox/LabelAnswer"));
		Assert.Contains("Pluto", Label("EndLevelDialogBox/LabelExplanation"));
		Assert.Equal("30", Label("EndLevelDialogBox/LabelCoin"));
		Assert.Equal(60, Coins);

		// Next shows an interstitial and returns to the level list with level 1 marked solved.
		string output = Run("click NextButton");
		Assert.Equal("60", Label("EndLevelDialogBox/LabelTopBarCoin"));
		Assert.Contains("InMobi interstitial shown", output);
		Assert.True(Active("ChooseLevelScreen"));
		Assert.Equal("60", Label("ChooseLevelScreen/CoinLabel"));
		Assert.True(Active("ChooseLevelScreen/Scrollview/Grid/6001/SolvedMark"));

		// On a solved level every option is enabled again and the right answer pays 0.
		Run("click 6001");
		Assert.True(HostScene.FindAny("Option1Button").GetComponent<UIButton>().isEnabled);
		Run("click Option2Button");
		Assert.Equal("0", Label("EndLevelDialogBox/LabelCoin"));
		Assert.Equal(60, Coins);
	}

	[Fact]
	public void LastLevelOfTheGame_LeadsThroughStageCategoryAndGameDialogs_EachRewardingOnce()
	{
		Start();
		// Everything but the last level of category 5 is marked solved, so answering that level
		// completes the stage, the category and the game.
		foreach (int category in new[] { 1, 2, 3, 4, 6 })
			MyDatabaseManager.SaveNewSolvedCategoryToDB(category);
		Solve(5, 1, 1);
		Solve(5, 1, 2);
		MyDatabaseManager.SaveNewSolvedStageToDB(5, 1);
		Solve(5, 2, 1);
		Open(5, 2, 2);

		Run("click Option3Button", "click NextButton");
		Assert.True(Active("EndStageDialogBox"));
		Assert.Equal("100", Label("EndStageDialogBox/LabelCoin"));
		Run("click NextButton");
		Assert.True(Active("EndCategoryDialogBox"));
		Assert.Equal("100", Label("EndCategoryDialogBox/LabelCoin"));
		// The level's 30, the stage's 100 and the category's 100, added to the 30 starting coins,
		// make 260.
		Assert.Equal(30 + 30 + 100 + 100, Coins);
		Run("click NextButton");
		Assert.True(Active("EndGameDialogBox"));
		Run("click NextButton");
		Assert.True(Active("ChooseLevelScreen"));

		// Reads the game-state database directly to check that exactly one SolvedGame row was
		// written.
		SqliteConnection connection = new SqliteConnection(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		connection.Open();
		SqliteCommand command = connection.CreateCommand();
		command.CommandText = "Select COUNT(*) from SolvedGame";
		Assert.Equal(1L, command.ExecuteScalar());
		connection.Close();

		// Replaying the last level goes straight back to the list and pays nothing.
		Run("click 6002", "click Option3Button", "click NextButton");
		Assert.True(Active("ChooseLevelScreen"));
		Assert.Equal(260, Coins);
	}

	[Fact]
	public void EndDialogs_GoBackToTheLevelList_WhileTheStageOrCategoryIsUnfinished()
	{
		Start();
		Solve(4, 1, 1);
		Open(4, 1, 2);
		// Solving level 2 finishes stage 1 of category 4 but not the category, so the second Next
		// returns to the level list; 30 + 30 + 100 = 160.
		Run("click Option3Button", "click NextButton", "click NextButton");
		Assert.True(Active("ChooseLevelScreen"));
		Assert.True(MyDatabaseManager.VerifyIfSolvedStageFromDB(4, 1));
		Assert.False(MyDatabaseManager.VerifyIfSolvedCategoryFromDB(4));
		Assert.Equal(30 + 30 + 100, Coins);

		Run("click 6002", "click Option3Button", "click NextButton");
		Assert.True(Active("ChooseLevelScreen"));
		Assert.Equal(160, Coins);
	}

	[Fact]
	public void Hint_TakesItsPriceAndShowsTheAnswerUntilSolved_AndWithTooFewCoinsOnlyToasts()
	{
		Start();
		Open(1, 1, 1);
		// The hint costs 50, so with 30 coins it only toasts and shows no answer.
		Assert.Contains("Toast: Not enough coins: the answer costs 50", Run("click HintButton"));
		Assert.Equal(30, Coins);
		Assert.Equal("", Label("PlayScreen/HintLabel"));

		MyPlayerPrefsManager.saveCoin(100);
		// With 100 coins the hint takes 50, leaving 50, and shows the answer 6.
		Run("click HintButton");
		Assert.Equal(50, Coins);
		Assert.Equal("6", Label("PlayScreen/HintLabel"));
		Assert.Equal("50", Label("PlayScreen/CoinLabel"));

		// Reopening the unsolved level shows the answer again without charging.
		Run("call GameManager GoBack", "click 6001", "click HintButton");
		Assert.Equal("6", Label("PlayScreen/HintLabel"));
		Assert.Equal(50, Coins);

		// Once the level is solved, the hint no longer shows on reopening.
		Run("click Option2Button", "click NextButton", "click 6001");
		Assert.Equal("", Label("PlayScreen/HintLabel"));
	}

	[Fact]
	public void ExitDialog_BackClosesIt_AndExitClosesItAndQuits()
	{
		Start();
		// Back closes the exit dialog without quitting; Exit closes it and requests a quit.
		Run("call GameManager OpenSpecificScreen ExitDialogBox", "click BackButton");
		Assert.True(Active("ChooseCategoryScreen"));
		Assert.False(Application.quitRequested);

		Run("call GameManager OpenSpecificScreen ExitDialogBox", "click ExitButton");
		Assert.True(Active("ChooseCategoryScreen"));
		Assert.True(Application.quitRequested);
	}
}
