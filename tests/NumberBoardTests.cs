using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NumberBoardTests
{
    static readonly object[] SixesBoard = Game.Board(
        "1 2 3 1 2",
        "2 3 1 2 3",
        "3 1 2 3 1",
        "1 2 3 1 2",
        "6 6 6 2 3");

    static NumBtn Tile(int x, int y) { return Game.Mgr.numObjArr[x, y].GetComponent<NumBtn>(); }

    static string Effect() { return MusicMgr._Instance.soundEffect.clip.name; }

    [Fact]
    public void TutorialLeadsThroughTheOnesAndTwosToTheCoinThenAFreshGameNotShownAgain()
    {
        using Game game = new Game();
        game.Do("wait 1.1");
        Assert.Equal("点击相连的数字1，可以合成2", ShowTipsMgr._Instance.text.text);
        Assert.True(Game.Mgr.blackBg[1].activeSelf);
        game.Do("tap 2 2", "tap 2 2", "wait 1");
        Assert.Equal("点击相连的数字2，可以合成3", ShowTipsMgr._Instance.text.text);
        game.Do("tap 2 2", "tap 2 2", "wait 0.8");
        Assert.Equal(3, Game.Mgr.numArr[2, 2]);
        Assert.True(game.Logged("UnityInstruct.postProbability(2)"));
        game.Do("send AndroidStudioCallEvents RetrunPostProbability {\"status\":200,\"result\":{\"is_send\":\"0\"}}",
            "send AndroidStudioCallEvents RetrunPostHongbao {\"status\":200,\"result\":{\"user_gold\":1200,\"hongbao_gold\":200}}",
            "wait 2");
        Assert.True(game.Logged("UnityInstruct.postHongbao(2)"));
        Assert.True(game.Logged("UnityInstruct.UmGuideFihish()"));
        Assert.Equal("1,200", game.Text("RedPacketNumText"));
        Assert.Equal("False", PlayerPrefs.GetString("NoviceGuidance"));
        Assert.False(Game.Mgr.isNoviceGuidance);
        Assert.DoesNotContain(0, Game.Mgr.numArr.Cast<int>());

        Host.Start(1);
        game.Do("wait 1.1");
        Assert.False(Game.Mgr.isNoviceGuidance);
        Assert.False(Game.Mgr.blackBg[3].activeSelf);
        Assert.Equal(25, Game.Mgr.numBtnRect.childCount);
    }

    [Fact]
    public void FreshBoardIsDealtFromOneToThreeAndTheFingerComesAfterAPause()
    {
        using Game game = new Game("NoviceGuidance", "False", "NewPlayer", 0);
        game.Do("wait 1.1");
        Assert.True(game.Logged("使用新数据"));
        Assert.All(Game.Mgr.numArr.Cast<int>(), n => Assert.InRange(n, 1, 3));
        Assert.False(game.Find<GameWindow>("GameWindow").fingerTip.activeSelf);
        game.Do("wait 5");
        Assert.True(game.Find<GameWindow>("GameWindow").fingerTip.activeSelf);
    }

    [Fact]
    public void SavedBoardIsRestoredAndOneWithAZeroIsDropped()
    {
        using (Game game = new Game(SixesBoard))
        {
            game.Do("wait 1.1");
            Assert.Equal("1 2 3 1 2/2 3 1 2 3/3 1 2 3 1/1 2 3 1 2/6 6 6 2 3", Game.Rows());
            Assert.Equal("Texture/NumBtnNum/6", Tile(1, 0).img.sprite.name);
        }
        using (Game game = new Game("NoviceGuidance", "False", "LocalNumData", "6,6,6,0" + string.Concat(Enumerable.Repeat(",2", 21))))
        {
            game.Do("wait 1.1");
            Assert.True(game.Logged("使用新数据"));
            Assert.All(Game.Mgr.numArr.Cast<int>(), n => Assert.InRange(n, 1, 3));
        }
    }

    [Fact]
    public void TwoTapsMergeTheGroupIntoTheTappedTileAndANewBestIsSavedEncrypted()
    {
        using Game game = new Game(SixesBoard);
        game.Do("wait 2.5", "tap 4 4");
        Assert.Equal("Music/SoundEffect/noMerger", Effect());
        Assert.Equal(0, Tile(4, 4).state);
        game.Do("tap 0 0");
        Assert.Equal("Texture/NumBtnNum/6.1", Tile(2, 0).img.sprite.name);
        Assert.Equal("Music/SoundEffect/firstOnClick", Effect());
        game.Do("tap 0 0", "wait 0.5");
        Assert.True(Game.Mgr.wordArtAction.gameObject.activeSelf);
        Assert.Matches("^1 . . 1 2/2 2 3 2 3/3 3 1 3 1/1 1 2 1 2/7 2 3 2 3$", Game.Rows());
        Assert.Equal("Music/SoundEffect/efx_combine_1", Effect());
        Assert.Equal("还差合成8次，即可获得道具。", game.Text("SoundTipsTitle"));
        Assert.True(game.Logged("UnityInstruct.umMergeNum(7)"));
        Assert.True(game.Logged("UnityInstruct.updateGameAd(D-L-N-K-J-M-W)"));
        game.Do("wait 0.5");
        Assert.Equal("已合成7！尝试合成8！", game.Find<TipsTitleAction>("TipsTitle").text.text);
        string saved = PlayerPrefs.GetString("PlayerMaxNumBtnNum");
        Assert.NotEqual("7", saved);
        Assert.Equal("7", EncryptionAndDecryption.MD5Decrypt(saved));
        Assert.True(Game.Mgr.canOnClick);
    }
}
