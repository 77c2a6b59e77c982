using UnityEngine;

/// <summary>
/// A stage button of the stage screen: its name, its progress bar and a mark when it is solved.
/// </summary>
public class MyStageButtonManager : MonoBehaviour
{
	public UILabel StageLabel;
	public UIProgressBar ProgressBar;
	public UILabel ProgressBarLabel;
	public GameObject SolvedMark;

	public string StageText
	{
		set { StageLabel.text = value; }
	}

	public float StageProgressValue
	{
		set { ProgressBar.value = value; }
	}

	public string StageProgressBarText
	{
		set { ProgressBarLabel.text = value; }
	}

	public bool Solved
	{
		set { SolvedMark.SetActive(value); }
	}
}
