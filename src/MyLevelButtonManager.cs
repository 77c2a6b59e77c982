using UnityEngine;

/// <summary>
/// A level button of the level screen: its number and a mark when the level is solved.
/// </summary>
public class MyLevelButtonManager : MonoBehaviour
{
	public UILabel LevelLabel;
	public GameObject SolvedMark;

	public string LevelText
	{
		set { LevelLabel.text = value; }
	}

	public bool IsSolvedLevel
	{
		set { SolvedMark.SetActive(value); }
	}
}
