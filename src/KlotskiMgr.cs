/*
 * Sets up a 3x3 sliding-number board. ResetNumArr fills numArr with 1 to 8 in random order, with
 * -1 marking the empty cell [2,0]. CreateNumObj then spawns one NumObj per filled cell, 0.05 s
 * apart, storing them in numObjArr with null for the empty cell. Last, it reorders the tiles'
 * siblings. numArr and numObjArr share the same [x, y] indexing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KlotskiMgr : MonoBehaviour
{
    #region 单例模式

    private static KlotskiMgr _instance;

    public static KlotskiMgr _Instance { get { return _instance; } }

    #endregion

    public int[, ] numArr;
    public GameObject[, ] numObjArr;
    public GameObject numObjPrefab;    // 数字块预设体
    public Transform numObjRect;       // 数字块父节点

    List<int> numList = new List<int> ();

    #region 初始化

    /// <summary>
    /// A later instance leaves the first one as the singleton.
    /// </summary>
    private void Awake () {
        if (_instance != null) {

            return;
        }
        _instance = this;
    }

    void Start () {
        Init ();
    }

    void Update () {

    }

    public void Init () {
        ResetNumArr ();
        StartCoroutine (CreateNumObj ());
    }

    //重置二维数组，1~8数字随机打乱
    void ResetNumArr () {
        // Each draw removes its number from numList, so the eight filled cells get each of 1 to 8
        // exactly once.
        numList.Clear ();
        for (int i = 1; i < 9; i++) {
            numList.Add (i);
        }

        numArr = new int[3, 3];
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 3; j++) {
                if (i == 2 && j == 0) {
                    numArr[i, j] = -1;
                } else {
                    numArr[i, j] = GetNumListNum ();
                }
            }
        }
    }

    //获取随机数字
    int GetNumListNum () {
        // The int overload of Random.Range excludes the upper bound, so index always falls within
        // numList.
        int index = Random.Range (0, numList.Count);
        int num = numList[index];
        numList.RemoveAt (index);
        return num;
    }

    //创建数字块对象
    IEnumerator CreateNumObj () {
        int count = 0;
        numObjArr = new GameObject[3, 3];
        while (count < 9) {
            yield return new WaitForSeconds (0.05f);
            // count walks the first index in steps of three: count 5 gives cell [1,2].
            if (numArr[count / 3, count % 3] == -1) {
                numObjArr[count / 3, count % 3] = null;
            } else {
                GameObject obj = Instantiate (numObjPrefab, numObjRect);
                obj.GetComponent<NumObj> ().Init (numArr[count / 3, count % 3], count / 3, count % 3);
                numObjArr[count / 3, count % 3] = obj;
            }
            count++;
        }
        // Layering is applied only once all nine cells have been visited.
        UpdateNumBtnSiblingIndex ();
    }
    #endregion

    void DeBugNumArr () {
        Debug.Log ("--------------1---------------");
        // Prints one line per y from 2 down to 0, each showing x 0, 1 and 2.
        for (int i = 2; i >= 0; i--) {
            Debug.Log (numArr[0, i] + ":" + numArr[1, i] + ":" + numArr[2, i]);
        }
    }

    //调整数字块的层级
    public void UpdateNumBtnSiblingIndex () {

        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 3; j++) {
                // Higher y, and within a row higher x, gets a lower sibling index and is drawn
                // further back: [0,0] gets 8 and draws on top, [2,2] gets 0.
                int index = 8 - (i * 3 + j);
                if (numObjArr[j, i] != null) {
                    numObjArr[j, i].transform.SetSiblingIndex (index);
                }
            }
        }
    }

}
