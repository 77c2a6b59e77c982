/*
 * Shows the daily free coin popup: enabling it plays the reward sound, the label is filled once,
 * and the close button plays a click and returns to the previous screen.
 */
using UnityEngine;

public class MyDailyFreeCoinManager : MonoBehaviour
{
    public UILabel LabelFreeCoin;
    public GameObject CloseButton;
    private bool clickDisabled;

    private void Awake()
    {
        clickDisabled = true;
        UIEventListener.Get(CloseButton).onClick = CloseButtonOnClick;
        clickDisabled = false;
    }

    private void OnEnable()
    {
        clickDisabled = false;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundDailyFreeCoin();
    }

    private void Start()
    {
        // Start runs only once, so later enables keep this same fixed text.
        LabelFreeCoin.text = "+" + 30.ToString();
    }

    private void CloseButtonOnClick(GameObject receivedGO)
    {	
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }
}
