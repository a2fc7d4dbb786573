// Tests of the rules, branches and error paths that the jobs rest on.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ShopButtonsFollowPriceAndOwnership()
    {
        // Ball 2 is owned, so after one step only Select shows. Ball 3 then shows a price of 300
        // with Buy and Try, and ball 4 shows Try alone.
        Play.Shop("{\"BuyBalls\":[2]}");
        Play.Do("ad ready", "click Right", "wait 1.1");
        Assert.True(Play.Shown("Select"));
        Assert.False(Play.Shown("Buy") || Play.Shown("PriceUI") || Play.Shown("Try"));
        Play.Do("click Right", "wait 1.1");
        Assert.Equal("300", Play.Text("Price"));
        Assert.True(Play.Shown("Buy") && Play.Shown("Try"));
        Assert.False(Play.Shown("Select"));
        Play.Do("click Right", "wait 1.1");
        Assert.True(Play.Shown("Try"));
        Assert.False(Play.Shown("Buy") || Play.Shown("PriceUI") || Play.Shown("Select"));
        // The ad was readied at the start, so Try stores 4 as TryBall and hides the Try button.
        Play.Do("click Try");
        Assert.Equal(4, Play.Save.TryBall);
        Assert.False(Play.Shown("Try"));
    }

    [Theory]
    [InlineData(99, false)]
    [InlineData(100, true)]
    public void BuyingNeedsEnoughCoins(int coins, bool bought)
    {
        // Ball 2 costs 100. With 99 coins the purchase is refused and the coins are untouched;
        // with 100 the ball is bought and 0 coins are left.
        Play.Shop("{\"Coins\":" + coins + "}");
        Play.Do("click Right", "wait 1.1", "click Buy");
        Assert.Equal(bought, GameSaveData.Instance.GetBuyBall(2));
        Assert.Equal(bought ? 0 : coins, Play.Save.Coins);
    }

    [Fact]
    public void TheCarouselFadesFromMaxAlpha()
    {
        Play.Shop();
        UIScrollView view = Play.Find<UIScrollView>();
        // Right after the shop opens, the centre item, the content's first child, is at the view's
        // maximum scale and alpha.
        Transform centre = view.m_Content.GetChild(0);
        Assert.Equal(view.m_MaxScale, centre.localScale.x);
        Assert.Equal(view.m_MaxAlpha, centre.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void TwoQuickJelliesEndAtTheOriginalScale()
    {
        Play.Home();
        UIAnimate jelly = Play.Find<UIAnimate>();
        // A second jelly is started 0.1 s into the first. After both have ended, x and y must be
        // back to 1 within four decimals.
        jelly.ShowJellyAnimate();
        Play.Do("wait 0.1");
        jelly.ShowJellyAnimate();
        Play.Do("wait 1.2");
        Assert.Equal(1, jelly.transform.localScale.x, 4);
        Assert.Equal(1, jelly.transform.localScale.y, 4);
    }

    [Fact]
    public void UnlockTipsShownAgainMidSlideEndWhereTheyBegan()
    {
        Play.Game();
        UIUnlockTips tips = Play.Find<UIUnlockTips>();
        // The starting y is read before any show. A second Show 0.25 s into the slide must still
        // end, 4.1 s later, at that y to three decimals.
        float y = tips.transform.localPosition.y;
        tips.Show("Ball3");
        Play.Do("wait 0.25");
        tips.Show("Ball4");
        Play.Do("wait 4.1");
        Assert.Equal(y, tips.transform.localPosition.y, 3);
    }

    [Fact]
    public void TheReviveIsOfferedOnlyOnce()
    {
        Ball ball = Play.Game();
        Play.Do("ad ready");
        Play.Place("Cake", 0, 0.5f);
        Play.Until(() => Play.Shown("SaveMePanel"));
        Play.Do("click SaveMe", "wait 1");
        // After the revive, ClearTrack stops further hits, and the 1 + 10 s of waiting run the 10
        // s of protection down to 0. The second cake is then a plain crash, and the result shows
        // without a second SaveMe panel.
        Play.ClearTrack(ball);
        Play.Do("wait 10");
        Assert.Equal(0, ball.GetNoDeathTime());
        Play.Place("Cake", 0, 0.5f);
        Play.Until(() => Play.Shown("ResultPanel"));
        Assert.False(Play.Shown("SaveMePanel"));
    }

    [Theory]
    [InlineData("click NoThanks")]
    [InlineData("key escape")]
    public void DecliningTheReviveEndsTheRun(string command)
    {
        Ball ball = Play.Game();
        Play.Do("ad ready");
        Play.Place("Cake", 0, 0.5f);
        Play.Until(() => Play.Shown("SaveMePanel"));
        // Both the NoThanks button and the back key are expected to close the offer and end the
        // run.
        Play.Do(command);
        Assert.False(Play.Shown("SaveMePanel"));
        Assert.True(Play.Shown("ResultPanel"));
        Assert.False(ball.gameObject.activeSelf);
    }

    [Fact]
    public void ATieWithTheBestScoreIsNotSaved()
    {
        // A score of 0 equal to a saved best of 0 leaves Best at 0 and sends no SubmitScore.
        Play.Game("{\"Best\":0}");
        Play.Place("Cake", 0, 0.5f);
        Play.Until(() => Play.Shown("ResultPanel"));
        Assert.Equal("0", Play.Text("Best"));
        Assert.False(Play.Logged("SubmitScore"));
    }

    [Fact]
    public void EveryThirdDeathShowsAnInterstitial()
    {
        Play.Game();
        for (int death = 1; death <= 3; death++)
        {
            // One run per pass, and later passes restart from the result panel. The count of
            // interstitial log lines stays 0 after the first two deaths and is 1 after the third.
            if (death > 1) Play.Do("click ResultRestart", "wait 2");
            Play.Place("Cake", 0, 0.5f);
            Play.Until(() => Play.Shown("ResultPanel"));
            Play.Do("wait 1.1");
            Assert.Equal(death == 3 ? 1 : 0, Regex.Matches(Play.Log.ToString(), "ShowInterstitialForOverPage").Count);
        }
    }

    [Fact]
    public void AnOwnedBallIsNotUnlockedAgain()
    {
        // Ball 4 is already owned, so the task count still reaches 50, but no Ach sound, unlock
        // panel or tip follows.
        Play.Game("{\"TaskTimes\":{\"10001\":49},\"BuyBalls\":[4]}");
        Play.Place("Bottle", 0, 0.5f);
        Play.Place("Cake", 0, 1.5f);
        Play.Until(() => Play.Shown("ResultPanel"));
        Assert.Equal(50, GameSaveData.Instance.GetTaskTimes(10001));
        Assert.False(Play.Logged("[audio] Ach"));
        Assert.False(Play.Shown("UnlockPanel"));
        Assert.Equal(0, Play.Find<UIUnlockTips>().m_Ball.childCount);
    }

    [Fact]
    public void TheTrackReusesHiddenObjects()
    {
        // Seed 4 and three shields keep the ball alive for 12 s. At least one pooled child must
        // move more than 10 forward in z, which shows that a hidden object was placed again.
        Ball ball = Play.Game(null, 4);
        for (int i = 0; i < 3; i++) Play.Place("Shield", 0, 0.3f + 0.3f * i);
        Transform pool = Play.Find<HitObjectManage>().transform;
        Play.Do("wait 0.5");
        Dictionary<Transform, float> first = Enumerable.Range(0, pool.childCount).Select(pool.GetChild).ToDictionary(t => t, t => t.position.z);
        Play.Do("wait 12");
        Assert.True(ball.gameObject.activeSelf);
        Assert.Contains(first, p => p.Key.position.z > p.Value + 10);
    }

    [Fact]
    public void TheLastListenerTakesItsKeyAway()
    {
        // Key 7 on a fresh center. Removing a keeps the key for b, so the dispatch adds only 10.
        // Removing b as well takes the key away, and the dispatch with the true flag then calls
        // nothing.
        NotificationCenter center = new NotificationCenter();
        int calls = 0;
        NotificationDelegate a = n => calls++, b = n => calls += 10;
        center.AddEventListener(7u, a);
        center.AddEventListener(7u, b);
        center.RemoveEventListener(7u, a);
        Assert.True(center.HasEventListener(7u));
        center.PostDispatchEvent(7u);
        Assert.Equal(10, calls);
        center.RemoveEventListener(7u, b);
        Assert.False(center.HasEventListener(7u));
        center.PostDispatchEvent(7u, true);
        Assert.Equal(10, calls);
    }
}
