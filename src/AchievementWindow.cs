/*
 * Panel listing achievements for targets 8 through 15. The first Show instantiates one prefab row
 * per target under createTransform and keeps the rows in achievementList. Later calls only rerun
 * Init on the kept rows, so their state follows the player's current best. Show and Hide both
 * animate through WindowAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//成就面板
public class AchievementWindow : MonoBehaviour
{

    public List<Achievement> achievementList = new List<Achievement>();

    public GameObject prefab;
    public Transform createTransform;

    //已经创建了，只用更新
    public bool isCreate = false;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        WindowAction._Instance.ShowWindowAction(transform, -1);
        if (isCreate)
        {
            UpdateAchievement();
        }
        else
        {
            CreateAchievement();
        }
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {

        WindowAction._Instance.HideWindowAction(transform);
    }

    /// <summary>
    /// 创建成就信息
    /// </summary>
    void CreateAchievement()
    {
        isCreate = true;
        // Eight rows, for targets 8 to 15. isCreate is set before this loop, so every later Show
        // takes the update path.
        for (int i = 8; i < 16; i++)
        {
            GameObject obj = Instantiate(prefab, createTransform);
            obj.GetComponent<Achievement>().Init(i);
            achievementList.Add(obj.GetComponent<Achievement>());
        }

    }

    /// <summary>
    /// 更新面板数据
    /// </summary>
    void UpdateAchievement()
    {
        for (int i = 0; i < achievementList.Count; i++)
        {
            // List position i maps back to target i + 8, matching the order the rows were created
            // in.
            achievementList[i].Init(i + 8);
        }
    }

}
