/*
 * Main menu. On start it calls ShowAd(2) on AndroidStudioTest. Every frame it rewrites the
 * withdrawal button text with RedPacketMgr's count, cast to int and formatted by NumberConversion.
 * The set and achievement buttons open those panels through the panels' own Show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

//主题面板
public class MainWindow : MonoBehaviour
{

    public GameObject setWindow;
    public GameObject achievementWindow;

    public AndroidStudioTest androidStudioTest;

    public Text withdrawalBtnText;

    // Use this for initialization
    void Start()
    {
        androidStudioTest.ShowAd(2);
    }

    // Update is called once per frame
    void Update()
    {
        withdrawalBtnText.text = NumberConversion._Instance.ConversionNumber((int)RedPacketMgr._Instance.RedPacketNum);
    }


    public void Show()
    {

        // Showing the main window also hides both sub-panels.
        gameObject.SetActive(true);
        setWindow.SetActive(false);
        achievementWindow.SetActive(false);
    }


    public void ShowSetWindow()
    {
        setWindow.GetComponent<SetWindow>().Show();
    }

    public void ShowAchievementWindow()
    {
        achievementWindow.GetComponent<AchievementWindow>().Show();
    }
}
