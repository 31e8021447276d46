/*
 * Detects a swipe direction while the pointer is over this UI element. Pointer enter and exit
 * events gate Update, which records the mouse position on button down and on button up. On the
 * frame after release, the net offset is classified as one of four directions, or as Null when
 * there was no movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 手指滑动方向检测类
/// </summary>
public class FingerJudgeRect : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {
    Vector3 startFingerPos;
    Vector3 endFingerPos;
    bool fingerEnter;
    bool fingerOver;

    void Start () {

    }
    void Update () {
        if (fingerEnter) {
            FingerInputPosition ();
        }
        // fingerOver is set by the release in one frame and consumed here in the next; the
        // returned direction is discarded in this path.
        if (fingerOver) {
            JudgeFingerDirection ();
            fingerOver = false;
        }
    }

    //获取手指滑动的起止位置
    void FingerInputPosition () {
        if (Input.GetMouseButtonDown (0)) {//获取点击时的起始位置
            startFingerPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp (0)) {//获取点击后的终止位置
            endFingerPos = Input.mousePosition;
            fingerOver = true;
        }
    }
    //判断手指方向
    public FingerDirection JudgeFingerDirection () {
        float OffsetX = endFingerPos.x - startFingerPos.x;
        float OffsetY = endFingerPos.y - startFingerPos.y;
        float absOffsetX = Mathf.Abs (OffsetX);
        float absOffsetY = Mathf.Abs (OffsetY);
        // Only an exactly zero offset on both axes counts as no swipe; a one-pixel move already
        // yields a direction.
        if (absOffsetX == absOffsetY && absOffsetX == 0) {
            Debug.Log ("null");
            return FingerDirection.Null;
        }
        // The larger axis wins and ties go horizontal: an offset of (30, -30) gives Right, and
        // (-10, 40) gives Up.
        if (absOffsetX >= absOffsetY) {
            if (OffsetX > 0) {
                Debug.Log ("light");
                return FingerDirection.Right;
            } else {
                Debug.Log ("left");
                return FingerDirection.Left;
            }
        } else {
            if (OffsetY > 0) {
                Debug.Log ("up");
                return FingerDirection.Up;
            } else {
                Debug.Log ("down");
                return FingerDirection.Down;
            }
        }

    }

    public void OnPointerEnter (PointerEventData eventData)
    {
        fingerEnter = true;
    }

    public void OnPointerExit (PointerEventData eventData)
    {
        fingerEnter = false;
    }
}
