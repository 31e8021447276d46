/*
 * Switches between the two games on click and shows the sprite for the current game index. After a
 * click the button stays disabled for resetTime seconds until ResetBtn runs through Invoke. A
 * repeating timer sweeps the light image across the button every two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeGameBtn : MonoBehaviour
{
    public Sprite numberImg; //数字
    public Sprite destroyStarImg; //消灭星星
    public GameObject lightImg; //图片弧光

    private Image img;
    private Button btn;

    float resetTime = 0.5f;

    void Start()
    {
        img = transform.GetComponent<Image>();
        btn = transform.GetComponent<Button>();

        UpdateBtnState();

        //每2S舞动一次
        InvokeRepeating("LightImgAction",0f,2f);
    }

    public void BtnOnClick()
    {
        GameMgr._Instance.ChangeGame();
        // While disabled, rapid clicks cannot switch games again before ResetBtn re-enables the
        // button 0.5 s later.
        btn.interactable = false;
        Invoke("ResetBtn", resetTime);
        // This runs after ChangeGame, so the sprite follows the new gameIndex.
        UpdateBtnState();
    }

    private void ResetBtn()
    {
        btn.interactable = true;
    }

    private void UpdateBtnState()
    {
        // Index 0 shows the destroy-star sprite and index 1 the number sprite; any other value
        // leaves the sprite as it is.
        switch (GameMgr._Instance.gameIndex)
        {
            case 0:
                img.sprite = destroyStarImg;
                break;
            case 1:
                img.sprite = numberImg;
                break;
        }
    }

    //由左方舞动到右方
    private void LightImgAction()
    {
        lightImg.transform.localPosition = new Vector3(-300,0,0);
        // The 0.5 s linear run from -300 to 300 ends well inside the 2 s repeat, so sweeps never
        // overlap.
        Tweener twe = lightImg.transform.DOLocalMoveX(300,0.5f).SetEase(Ease.Linear);
        twe.OnComplete(()=>
        {
            lightImg.transform.localPosition = new Vector3(-300, 0, 0);
        });
    }
}
