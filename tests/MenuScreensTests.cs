/*
 * Walks the category, stage and level screens through host clicks, checking labels, solved marks,
 * lock state and the stored choice at each step. Stage buttons are named 5000 plus the stage
 * number and level buttons 6000 plus the level number. The last tests check MyScreensLoader's busy
 * flag and that a second start on the same folder keeps progress.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuScreensTests : TestScene
{
	[Fact]
	public void CategoryScreen_ShowsTopBar_AndItsButtonOpensThatCategorysStages()
	{
		Start();
		Assert.Equal("Number Quiz", Label("ChooseCategoryScreen/CategoryLabel"));
		Assert.Equal("Choose a category", Label("ChooseCategoryScreen/LevelLabel"));
		Assert.Equal("30", Label("ChooseCategoryScreen/CoinLabel"));

		// Clicking a category stores it and replaces the category screen with its stages; stage 2
		// shows a lock message instead of progress.
		Run("click Category2Button");

		Assert.Equal(2, MyPlayerPrefsManager.loadCategoryToPlay());
		Assert.False(Active("ChooseCategoryScreen"));
		Assert.Equal("Stage 1", Label("ChooseStageScreen/Scrollview/Grid/5001/StageLabel"));
		Assert.Equal("0/2", Label("ChooseStageScreen/Scrollview/Grid/5001/ProgressBarLabel"));
		Assert.Equal("Locked until 2 levels are solved", Label("ChooseStageScreen/Scrollview/Grid/5002/ProgressBarLabel"));
	}

	[Fact]
	public void StageScreen_LockedStageTakesNoClick_UntilEnoughLevelsOfTheCategoryAreSolved()
	{
		Start();
		Run("click Category3Button");
		Assert.Contains("5002 is disabled", Run("click 5002"));
		Assert.True(Active("ChooseStageScreen"));

		// Two level solves in category 3 unlock stage 2; the category 4 solve must not count
		// toward it.
		MyDatabaseManager.SaveNewSolvedLevelToDB(3, 1, 1);
		MyDatabaseManager.SaveNewSolvedLevelToDB(3, 1, 2);
		MyDatabaseManager.SaveNewSolvedLevelToDB(4, 1, 1);
		// Opening a stage and going back rebuilds the stage list, which must then show stage 1
		// full at 2/2 and still hold two buttons, not four.
		Run("click 5001", "call GameManager GoBack");

		Assert.Equal("2/2", Label("ChooseStageScreen/Scrollview/Grid/5001/ProgressBarLabel"));
		Assert.Equal(1f, HostScene.FindAny("ChooseStageScreen/Scrollview/Grid/5001").GetComponent<MyStageButtonManager>().ProgressBar.value);
		Assert.True(Active("ChooseStageScreen/Scrollview/Grid/5001/SolvedMark"));
		Assert.Equal("0/2", Label("ChooseStageScreen/Scrollview/Grid/5002/ProgressBarLabel"));
		Assert.Equal(2, HostScene.FindAny("ChooseStageScreen/Scrollview/Grid").transform.childCount);
		Run("click 5002");
		Assert.Equal(2, MyPlayerPrefsManager.loadStageToPlay());
		Assert.True(Active("ChooseLevelScreen"));
	}

	[Fact]
	public void StageScreen_RefreshesItsCoins_WhenTheAppComesBackFromTheBackground()
	{
		Start();
		Run("click Category2Button");
		// Saved coins reach the label only when the pause command runs, and that refresh leaves
		// two stage buttons.
		MyPlayerPrefsManager.saveCoin(80);
		Assert.Equal("30", Label("ChooseStageScreen/CoinLabel"));

		Run("pause");

		Assert.Equal("80", Label("ChooseStageScreen/CoinLabel"));
		Assert.Equal(2, HostScene.FindAny("ChooseStageScreen/Scrollview/Grid").transform.childCount);
	}

	[Fact]
	public void LevelScreen_ListsTheStagesLevels_MarksSolvedOnes_AndStoresTheChosenLevel()
	{
		Start();
		MyDatabaseManager.SaveNewSolvedLevelToDB(5, 1, 2);
		// Only level 2 of category 5, stage 1 is solved, so only 6002 shows its mark.
		Run("click Category5Button", "click 5001");

		Assert.Equal("1", Label("ChooseLevelScreen/Scrollview/Grid/6001/LevelLabel"));
		Assert.False(Active("ChooseLevelScreen/Scrollview/Grid/6001/SolvedMark"));
		Assert.True(Active("ChooseLevelScreen/Scrollview/Grid/6002/SolvedMark"));
		Assert.Equal(2, HostScene.FindAny("ChooseLevelScreen/Scrollview/Grid").transform.childCount);

		Run("click 6002");

		Assert.Equal(2, MyPlayerPrefsManager.loadLevelToPlay());
		Assert.True(Active("PlayScreen"));
	}

	[Fact]
	public void ScreensLoader_GoBackShowsTheScreenBelow_AndNeitherMovesWhileBusy()
	{
		Start();
		Run("click Category1Button");
		MyScreensLoader loader = GameObject.Find("GameManager").GetComponent<MyScreensLoader>();

		// While the busy flag is set, both OpenSpecificScreen and GoBack leave the stage screen
		// showing.
		loader.IsBusyCurrentScreenByScreen = true;
		loader.OpenSpecificScreen(MyScreensEnum.CoinShopScreen);
		loader.GoBack();
		Assert.True(Active("ChooseStageScreen"));

		loader.IsBusyCurrentScreenByScreen = false;
		loader.GoBack();
		Assert.True(Active("ChooseCategoryScreen"));
		Assert.False(Active("ChooseStageScreen"));
	}

	[Fact]
	public void Start_CreatesTheDatabasesOnce_AndKeepsProgressBetweenRuns()
	{
		Start();
		MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 1);
		Assert.True(File.Exists(Path.Combine(folder, "question.db")));

		// The second start reuses this test's folder, so the saved level and the six categories
		// are read back.
		Start(false);

		Assert.True(MyDatabaseManager.VerifyIfSolvedLevelFromDB(1, 1, 1));
		Assert.Equal(6, MyDatabaseManager.LoadNumberOfCategoriesFromDB());
	}
}
