/*
 * Checks start-up through the Game harness: first the loading scene's progress until GameMgr
 * exists, then the main scene's native calls, music and first tutorial board. Native calls show up
 * in the harness log as AndroidJavaClass lines, which the second test cuts down to method names.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingShowsProgressThenLoadsMainAndInitsTheApp()
    {
        using Game game = new Game();
        List<string> shown = new List<string>();
        // Samples the progress text and slider once per frame of about 1/60 s until the main
        // scene's GameMgr exists.
        while (GameMgr._Instance == null)
        {
            shown.Add(game.Text("ProgressText") + " " + game.Find<UnityEngine.UI.Slider>("Slider").value);
            game.Do("wait 0.0167");
        }
        // Progress stays at 0 for three frames, then rises by about a third per frame.
        Assert.Equal(new[] { "0% 0", "0% 0", "0% 0", "33% 0.33", "66% 0.66" }, shown);
        Assert.True(game.Log.IndexOf("AndroidJavaClass com.midato.md.UnityInstruct.initApp()") >= 0);
        Assert.Null(GameObject.Find("AsyncLoadScene"));
    }

    [Fact]
    public void MainStartsTheAndroidLayerTheMusicAndAfterHalfASecondTheTutorialBoard()
    {
        using Game game = new Game();
        game.Do("wait 0.5");
        // Keeps the remaining start-up calls in their order, each cut to the text after its last
        // dot.
        Assert.Equal(new[] { "showInitWindow()", "getUserUid()", "postUserInfo()", "setVivoShowAd(1)" },
            game.Log.FindAll(l => l.StartsWith("AndroidJavaClass") && !l.Contains("initApp") && !l.Contains("getPacketData") && !l.Contains("getApkInfo"))
                .ConvertAll(l => l.Substring(l.LastIndexOf('.') + 1)));
        Assert.Equal("Music/Bgm/bgm", MusicMgr._Instance.bgm.clip.name);
        // At 0.5 s no number board exists yet; 0.6 s later the 5×5 tutorial board has been laid
        // out.
        Assert.Null(Game.Mgr.numArr);
        game.Do("wait 0.6");
        Assert.Equal("1 2 4 2 1/2 3 1 3 2/3 2 1 2 3/2 1 3 1 2/3 2 1 2 3", Game.Rows());
        Assert.True(game.Logged("UnityInstruct.setTAPosition(840, 1660)"));
        Assert.True(game.Logged("UnityInstruct.ShowAd(4)"));
    }
}
