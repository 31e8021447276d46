/*
 * Floating "+score" star taken from ObjectPool. Init places it, sets its sprite and text, and
 * starts its squash animation. After stopTime it flies to DestroyStarGameMgr's score text over
 * addScoreStarMoveTime. Destroy then reports its color index to the manager and returns it to the
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AddScoreStar : MonoBehaviour
{
    // 创建时间间隔
    float scaleTime = 0.15f;
    // 暂停时间
    float stopTime = 0.5f;
    /// <summary>
    /// Set on the first Init so the endless scale loops are built only once per pooled object;
    /// building them again on each reuse would stack extra tweens on the same transform.
    /// </summary>
    public bool isInit;
    public Image img;
    public Text addScoreTxt;
    int index;
    
    // 初始化变化动画
    void InitObj()
    {
        transform.localScale = new Vector3(1,0.8f,1);
        // The X and Y loops run in opposite phase with 0.15 s steps, so the star narrows while
        // growing taller, then the reverse, forever.
        Sequence scaleX = DOTween.Sequence();
        Tween shrinkX = transform.DOScaleX(0.75f,scaleTime);
        Tween growX = transform.DOScaleX(1,scaleTime);
        scaleX.Append(shrinkX);
        scaleX.Append(growX);
        scaleX.SetEase(Ease.Linear);
        scaleX.SetLoops(-1);
        
        Sequence scaleY = DOTween.Sequence();
        Tween growY = transform.DOScaleY(1,scaleTime);
        Tween shrinkY = transform.DOScaleY(0.75f,scaleTime);
        scaleY.Append(growY);
        scaleY.Append(shrinkY);
        scaleY.SetEase(Ease.Linear);
        scaleY.SetLoops(-1);
    }

    // 初始化属性
    public void Init(Vector3 position,int colorIndex,int addScore)
    {
        if (!isInit)
        {
            isInit = true;
            InitObj();
        }
        index = colorIndex;
     
        transform.position = position;
        // colorIndex picks the sprite by name, e.g. 2 loads "Texture/DestroyStar/e2".
        img.sprite = Resources.Load<Sprite>("Texture/DestroyStar/e"+index);
        addScoreTxt.text = "+" + addScore;
        
        StartCoroutine(MoveAction());
    }
    // 移动动画
    IEnumerator MoveAction()
    {
        yield return new WaitForSeconds(stopTime);
        Vector3 posEnd = DestroyStarGameMgr._Instance.scoreTxt.transform.position;
        transform.DOMove(posEnd, DestroyStarGameMgr._Instance.addScoreStarMoveTime).SetEase(Ease.Linear);
        yield return new WaitForSeconds(DestroyStarGameMgr._Instance.addScoreStarMoveTime);
        Destroy();
    }

    // 删除
    public void Destroy()
    {
        DestroyStarGameMgr._Instance.ShowDestroyStarAction(index);
        ObjectPool._Instance.RecycleObj(gameObject);
    }
}
