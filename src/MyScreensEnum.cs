/// <summary>
/// The screens and dialogs; each name is its object's name under "UI Root/Camera".
/// </summary>
public enum MyScreensEnum
{
	ChooseCategoryScreen,
	ChooseStageScreen,
	ChooseLevelScreen,
	PlayScreen,
	CoinShopScreen,
	EndLevelDialogBox,
	EndStageDialogBox,
	EndCategoryDialogBox,
	EndGameDialogBox,
	DailyFreeCoinDialogBox,
	ExitDialogBox
}
