/*
 * Loads the scene named Main in the background and drives a slider and a percent label from the
 * load progress. Start runs the LoadScene coroutine, which holds scene activation back, updates
 * the UI each frame through UpdateUI, and allows activation once progress reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AsyncLoadScene : MonoBehaviour
{
    public Slider progress;
    public Text progressText;
    private string nextSceneName;
    // Start is called before the first frame update
    void Start()
    {
        nextSceneName = "Main";

        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return null;

        //载入场景
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(nextSceneName);

        // 设置异步加载结束后是否自动切换场景
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone)
        {
            // Unity's progress stops at 0.9 while activation is held, so dividing by 0.9 scales it
            // to 0 to 100, e.g. 0.45 shows 50%.
            UpdateUI((int)(asyncOperation.progress / 0.9f * 100));

            if (asyncOperation.progress >= 0.9f) {
                asyncOperation.allowSceneActivation = true;
            }

            yield return null;
        }
    }

    void UpdateUI(int p)
    {
        progress.value = p / 100f;
        progressText.text = p + "%";
    }
}
