/*
 * Represents one star tile on a grid. It stores the star's kind, grid cell and selection flag,
 * maps cells to local positions centred on the origin, and animates the star with DOTween. Init
 * runs when a star is placed: it sets the sprite and drops the star in from the manager's spawn
 * height. MovePosIndex slides the star to a new cell, ScaleAction pulses it, clicks go to the game
 * manager, and Destroy hands the object back to the pool. All these animations share starTween and
 * starSequence, which Init kills before reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StarObj : MonoBehaviour
{
    /// <summary>
    /// 星星种类
    /// </summary>
    public int index=-1;

    /// <summary>
    /// 是否选中
    /// </summary>
    public bool isSelect;

    /// <summary>
    /// X
    /// </summary>
    public int posX = -1;

    /// <summary>
    /// Y
    /// </summary>
    public int posY = -1;

    /// <summary>
    /// 星星图片
    /// </summary>
    public Image starImg;

    /// <summary>
    /// 选中图片
    /// </summary>
    public GameObject selectImg;

    /// <summary>
    /// 动画时间
    /// </summary>
    private float actionTime = 0.4f;

    /// <summary>
    /// 星星移动动画
    /// </summary>
    private Tween starTween;

    /// <summary>
    /// 星星序列动画
    /// </summary>
    private Sequence starSequence;

    public void Init(int i, int x, int y)
    {
        // A pooled star may come back with a move or pulse still running, so both are stopped
        // and its size restored before it is placed again.
        starTween.Kill();
        starSequence.Kill();
        transform.localScale = new Vector3(1, 1, 1);
        posX = x;
        posY = y;
        // The sprite is reloaded only when the kind changes, so a reused star of the same kind
        // keeps its current sprite.
        if (index != i)
        {
            index = i;
            starImg.sprite = Resources.Load<Sprite>("Texture/DestroyStar/" + index);
        }

        isSelect = false;
        selectImg.SetActive(false);
        PlayAction(x, y);
    }

    /// <summary>
    /// 实例化的时候移动星星
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private void PlayAction(int x, int y)
    {
        Vector2 targetPos = Vector2.zero;
        Vector2 eulerPos = Vector2.zero;
        eulerPos = GetStarPosition(x, y);
        // The star starts in its target column at the manager's spawn height, then eases down to
        // its cell with a slight overshoot from OutBack.
        targetPos = new Vector2(eulerPos.x, DestroyStarGameMgr._Instance.createStarY);
        transform.localPosition = targetPos;
        starTween = transform.DOLocalMove(eulerPos, actionTime);
        starTween.SetEase(Ease.OutBack);
    }

    /// <summary>
    /// 根据X Y返回坐标
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private Vector2 GetStarPosition(int x, int y)
    {
        // With a width of 100, x=0 gives 50-500=-450 and x=9 gives 950-500=450, so cells 0 to 9
        // sit symmetric about the origin; rows use the same formula.
        float posx = DestroyStarGameMgr._Instance.starObjWidth * (0.5f + x) - DestroyStarGameMgr._Instance.starObjWidth * 5f;
        float posy = DestroyStarGameMgr._Instance.starObjWidth * (0.5f + y) - DestroyStarGameMgr._Instance.starObjWidth * 5f;
        return new Vector2(posx, posy);
    }

    /// <summary>
    /// 点击星星对象
    /// </summary>
    public void OnClickEvent()
    {
        DestroyStarGameMgr._Instance.OnClickStarObj(this);
    }

    /// <summary>
    /// 移动星星位置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void MovePosIndex(int x, int y)
    {
        // With actionIndex set to 2, the two-step sequence in case 2 is the one that runs.
        int actionIndex = 2;
        Vector2 eulerPos = Vector2.zero;
        eulerPos = GetStarPosition(x, y);
        Vector2 curPos = Vector2.zero;
        float offPos = DestroyStarGameMgr._Instance.starObjWidth / 4f;

        // The approach point is a quarter width before the target: below it when moving within a
        // column, left of it when moving within a row. If neither coordinate matches, curPos stays
        // at zero and the first leg heads to the origin.
        if (posX == x)
        {
            curPos = new Vector2(eulerPos.x, eulerPos.y - offPos);
        }
        else if (posY == y)
        {
            curPos = new Vector2(eulerPos.x - offPos, eulerPos.y);
        }
        switch (actionIndex)
        {
            case 0:
                starTween = transform.DOLocalMove(eulerPos, actionTime);
                starTween.SetEase(Ease.OutBack);
                break;
            case 1:
                Vector3[] pathArr = {
                 curPos,
                 eulerPos
            };
                starTween = transform.DOLocalPath(pathArr, actionTime / 1.25f, PathType.Linear, PathMode.Full3D, 10);
                starTween.SetEase(Ease.Linear);
                break;
            case 2:
                starSequence = DOTween.Sequence();
                // The first leg takes half of actionTime (0.2 s) and the second leg a third (about
                // 0.13 s).
                Tween tween1 = transform.DOLocalMove(curPos, actionTime / 2f);
                Tween tween2 = transform.DOLocalMove(eulerPos, actionTime / 3f);
                starSequence.Append(tween1);
                starSequence.Append(tween2);
                starSequence.SetEase(Ease.Linear);
                break;

            default:
                break;
        }
        // The cell is stored only after the comparisons above, because they need the previous
        // cell.
        posX = x;
        posY = y;
    }

    /// <summary>
    /// 动画
    /// </summary>
    public void ScaleAction()
    {
        // Shrinks to 0.95 and back over 0.4 s, looped twice. This replaces starSequence, so Init's
        // kill then stops this pulse.
        starSequence = DOTween.Sequence();
        Tween tween = transform.DOScale(0.95f, 0.2f);
        Tween tween1 = transform.DOScale(1f, 0.2f);
        starSequence.Append(tween);
        starSequence.Append(tween1);
        starSequence.SetEase(Ease.Linear);
        starSequence.SetLoops(2);
    }

    public void Destroy()
    {
        // The object is recycled rather than destroyed, and Init resets its state when it is used
        // again.
        ObjectPool._Instance.RecycleObj(this.gameObject);
    }
}
