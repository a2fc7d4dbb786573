// One short test for each of the game's jobs, played through the example's scenes.
using System.IO;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class JobTests
{
    [Theory]
    [InlineData(true, 0.5f, 1f)]
    [InlineData(false, 0f, 0f)]
    public void HomeStartsTheMusicAtTheSavedVolume(bool music, float musicVolume, float soundVolume)
    {
        // ToLower turns the bool into a JSON literal, as in {"Music":true}. With music on, the
        // music volume is expected at 0.5 and the sound volume at 1; with music off, both are
        // expected at 0.
        Play.Start("{\"Music\":" + music.ToString().ToLower() + "}");
        Play.Do("wait 0.1");
        Assert.True(Play.Logged("[audio] Home (loop)"));
        Assert.Equal(musicVolume, AudioController.GetInstance().m_Music.volume);
        Assert.Equal(soundVolume, AudioController.GetInstance().m_Sound.volume);
        // The CloseMusic marker is expected to be active exactly when music is off.
        Assert.Equal(!music, Play.Shown("CloseMusic"));
    }

    [Fact]
    public void SoundFlipsAndSavesTheMusicSetting()
    {
        Play.Home();
        // Each click flips the flag. The first click is checked both in memory and in
        // SaveData.json in this test's own folder, and the second brings the music volume back to
        // 0.5.
        Play.Do("click Sound");
        Assert.False(Play.Save.Music);
        Assert.Equal(0, AudioController.GetInstance().m_Music.volume);
        Assert.True(Play.Shown("CloseMusic"));
        Assert.Contains("\"Music\":false", File.ReadAllText(Path.Combine(Play.Dir, "SaveData.json")));
        Play.Do("click Sound");
        Assert.True(Play.Save.Music);
        Assert.Equal(0.5f, AudioController.GetInstance().m_Music.volume);
        Assert.False(Play.Shown("CloseMusic"));
    }

    [Fact]
    public void HomeButtonsGoThroughTheOverlayOrToThePlatform()
    {
        Play.Home();
        UILoading loading = UILoading.GetInstance();
        // The overlay is traced in steps. At 0.3 s after the click, the home scene is still active
        // under Loading. By 0.8 s the game scene is active under it, and by 1.5 s it is hidden.
        Play.Do("click Play", "wait 0.3");
        Assert.Equal("HomeScene", Play.Scene);
        Assert.True(Play.Shown("Loading"));
        Play.Do("wait 0.5");
        Assert.Equal("GameScene", Play.Scene);
        Assert.True(Play.Shown("Loading"));
        Play.Do("wait 0.7");
        // The same UILoading instance outlives the scene change, and its bar's scale is expected
        // back at 0.
        Assert.Same(loading, UILoading.GetInstance());
        Assert.False(Play.Shown("Loading"));
        Assert.Equal(0, loading.m_Loading.GetChild(0).GetChild(0).localScale.x);

        Play.Home();
        // The trip to the shop and back comes first, so Rank and the back key are checked on a
        // home scene that was loaded again. Each of them leaves its own platform line in the log.
        Play.Do("click Shop", "wait 1.5", "click Home", "wait 2.5", "click Rank", "key escape");
        Assert.True(Play.Logged("[platform] ShowRank"));
        Assert.True(Play.Logged("[platform] BackKey"));
    }

    [Fact]
    public void ShopStepsThroughTheBallsWithWrap()
    {
        Play.Shop();
        // The second click comes while the first slide is still running and is expected to be
        // refused with a log line. The first click alone steps left, wrapping from the first ball
        // to the last.
        Play.Do("click Left", "click Right");
        Assert.True(Play.Logged("refused: NoTouch is up"));
        Play.Do("wait 1.1");
        // Waiting 1.1 s is enough for the slide to finish. The last ball is unlocked by a score
        // task, so none of the purchase buttons may show.
        Assert.Equal("Score 30 in one run", Play.Text("Unlock"));
        Assert.False(Play.Shown("Buy") || Play.Shown("PriceUI") || Play.Shown("Select") || Play.Shown("Try"));
        // The last ball has wrapped round to the centre of the carousel.
        Transform item = Play.Find<Transform>("5(Clone)");
        Assert.Equal(0, item.localPosition.x + item.parent.localPosition.x, 2);
        // Stepping right from the last ball wraps back to the first, which is free and already
        // selected.
        Play.Do("click Right", "wait 1.1");
        Assert.Equal("Free", Play.Text("Unlock"));
        Assert.True(Play.Shown("Selected"));
    }

    [Fact]
    public void BuyTakesThePriceAndOwnsTheBall()
    {
        // 150 coins minus the price of ball 2 leaves 50, so ball 2 costs 100. RuleTests checks the
        // 99/100 boundary.
        Play.Shop("{\"Coins\":150}");
        Play.Do("click Right", "wait 1.1", "click Buy");
        Assert.Equal(50, Play.Save.Coins);
        Assert.True(GameSaveData.Instance.GetBuyBall(2));
        Assert.Equal("50", Play.Text("Coins"));
        Assert.True(Play.Shown("Select"));
        Assert.False(Play.Shown("Buy"));
    }

    [Fact]
    public void SelectSavesTheBallForTheNextRun()
    {
        // Ball 2 is already owned through BuyBalls, so Select shows without a purchase.
        Play.Shop("{\"BuyBalls\":[2]}");
        Play.Do("click Right", "wait 1.1", "click Select");
        Assert.Equal(2, Play.Save.SelectBall);
        Assert.True(Play.Shown("Selected"));
        Play.Do("click Home", "wait 2.5", "click Play", "wait 2");
        // The next run is started after the selection, and selected ball 2 is expected to give the
        // ball a second child named Ball1(Clone).
        Assert.Equal("Ball1(Clone)", Play.Find<Ball>().transform.GetChild(1).name);
    }

    [Fact]
    public void TryPutsTheBallOnTrialForOneRun()
    {
        Play.Shop();
        // Play.Start leaves PlatformSdk.videoReady false, so an ad is readied before Try is
        // clicked.
        Play.Do("ad ready", "click Right", "wait 1.1", "click Try");
        Assert.Equal(2, Play.Save.TryBall);
        Assert.True(Play.Shown("Tips"));
        Assert.False(Play.Shown("Try"));
        // The tips are expected to hide within about 3 s.
        Play.Do("wait 3.1");
        Assert.False(Play.Shown("Tips"));
        Play.Do("click Home", "wait 2.5", "click Play", "wait 2");
        Assert.Equal("Ball1(Clone)", Play.Find<Ball>().transform.GetChild(1).name);
        // The trial is used up when a run starts with it: the model still shows, but TryBall is
        // back to -1.
        Assert.Equal(-1, Play.Save.TryBall);
    }

    [Fact]
    public void HomeAndTheBackKeyLeaveTheShop()
    {
        Play.Shop();
        // Both the Home button and the back key are expected to return to the home scene within
        // 1.5 s.
        Play.Do("click Home", "wait 1.5");
        Assert.Equal("HomeScene", Play.Scene);
        Play.Do("click Shop", "wait 1.5", "key escape", "wait 1.5");
        Assert.Equal("HomeScene", Play.Scene);
    }

    [Fact]
    public void TheBallRollsSpeedsUpAndIsSteeredWithinReach()
    {
        Ball ball = Play.Game();
        // ClearTrack hides everything spawned so far and moves further spawning to z 10000, so
        // nothing meets the ball while its speed is measured.
        Play.ClearTrack(ball);
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Assert.Equal(3, body.velocity.z, 3);
        Play.Do("wait 10");
        // After 10 s the forward speed has risen from 3 to 3.15.
        Assert.Equal(3.15f, body.velocity.z, 3);
        Play.Do("touch 500", "wait 0.1");
        // Touch values are screen x positions. Touch 500 gives x = 140/720 ≈ 0.194, and touch 600
        // gives the same value, so steering is capped at that reach.
        Assert.Equal(140 / 720f, ball.transform.position.x, 3);
        Play.Do("touch 600", "wait 0.1");
        Assert.Equal(140 / 720f, ball.transform.position.x, 3);
        // No speed step is taken while paused.
        Play.Do("release", "click Pause", "wait 10", "click Continue", "wait 0.1");
        Assert.Equal(3.15f, body.velocity.z, 3);
    }

    [Fact]
    public void TheTrackSpawnsAheadAndLeapfrogsItsFloor()
    {
        Ball ball = Play.Game();
        HitObjectManage manage = Play.Find<HitObjectManage>();
        Assert.True(manage.transform.childCount > 0);
        for (int i = 0; i < manage.transform.childCount; i++)
            Assert.InRange(manage.transform.GetChild(i).position.z, 11, manage.m_TopTrigger.position.z + 4);
        Play.ClearTrack(ball);
        Transform floor = ball.m_Track[0].transform.GetChild(0);
        // Until is given 20 s here instead of its default 5. The first floor piece is expected to
        // move to z 132, which leaves the second piece at 88, 44 behind it.
        Play.Until(() => floor.position.z == 132, 20);
        Assert.Equal(88, ball.m_Track[0].transform.GetChild(1).position.z);
    }

    [Fact]
    public void ABottleScores()
    {
        Ball ball = Play.Game();
        HitObject bottle = Play.Place("Bottle", 0, 0.5f);
        // Scoring the bottle sets the score text to 1.
        Play.Until(() => Play.Text("ScoreText") == "1");
        Play.Do("wait 0.1");
        // At 0.1 s after the score, the camera's field of view is below 60 and the bottle is
        // moving upward. One second later the bottle is hidden.
        Assert.True(Play.Find<Camera>().fieldOfView < 60);
        Assert.True(bottle.GetComponent<Rigidbody>().velocity.y > 0);
        Play.Do("wait 1");
        Assert.False(bottle.gameObject.activeSelf);
    }

    [Fact]
    public void CoinsAndChestsAddCoins()
    {
        Ball ball = Play.Game();
        HitObject coin = Play.Place("Coin", 0, 0.5f);
        Play.Place("ChestBox", 0, 1.5f);
        Play.Until(() => Play.Text("CoinsText") == "1");
        // While it is being collected, the coin hangs under the ball's follow object. The chest
        // then adds five coins, for 6. Once the coin is hidden, it is back under HitObjectManage.
        Assert.Same(ball.GetBallFollowObject(), coin.transform.parent);
        Play.Until(() => Play.Text("CoinsText") == "6");
        Play.Until(() => !coin.gameObject.activeSelf);
        Assert.Same(Play.Find<HitObjectManage>().transform, coin.transform.parent);
    }

    [Fact]
    public void AShieldProtectsAndObstaclesAreSmashed()
    {
        Ball ball = Play.Game();
        Play.Place("Shield", 0, 0.5f);
        Play.Place("Shield", 0, 1f);
        HitObject cake = Play.Place("Cake", 0, 2f);
        Play.Until(() => !cake.gameObject.activeSelf);
        // Two stacked shields leave between 19 and 20 s of protection right after the cake is
        // smashed, with the HuDun and HideEffect objects showing.
        Assert.InRange(ball.GetNoDeathTime(), 19, 20);
        Assert.True(ball.m_HuDun.gameObject.activeSelf);
        Assert.True(Play.Shown("HideEffect(Clone)"));
        Play.Do("wait 1");
        // The ball is still active a second after smashing the cake, so the crash did not end the
        // run.
        Assert.True(ball.gameObject.activeSelf);
        // Stacked protection still runs down one second a second.
        Play.Do("wait 5");
        Assert.InRange(ball.GetNoDeathTime(), 13, 15);
    }

    [Fact]
    public void AKeySwitchesToTheBonusTrackAndBack()
    {
        Ball ball = Play.Game();
        Play.ClearTrack(ball);
        Play.Place("Key", 0, 0.5f);
        // The key swaps the active track and starts the Game2 music. The bonus track is still on
        // 64 s later, and the main track is back by 66 s.
        Play.Until(() => ball.m_Track[1].activeSelf);
        Assert.False(ball.m_Track[0].activeSelf);
        Assert.True(Play.Logged("[audio] Game2"));
        Play.Do("wait 64");
        Assert.True(ball.m_Track[1].activeSelf);
        Play.Do("wait 2");
        Assert.True(ball.m_Track[0].activeSelf);
        Assert.False(ball.m_Track[1].activeSelf);
    }

    [Fact]
    public void ASpringboardLaunchesTheBall()
    {
        Ball ball = Play.Game();
        Play.Place("SpringBoard", 0, 0.5f);
        // The launch lifts the ball above 0.3 and counts task 10003 once. The test then waits for
        // the ball to land at exactly y = 0.1 and checks that it is still active.
        Play.Until(() => ball.transform.position.y > 0.3f);
        Assert.Equal(1, GameSaveData.Instance.GetTaskTimes(10003));
        Play.Until(() => ball.transform.position.y == 0.1f);
        Assert.True(ball.gameObject.activeSelf);
    }

    [Fact]
    public void ACrashEndsTheRun()
    {
        // The run starts with 10 coins. One coin and one bottle before the cake give 11 coins and
        // a score of 1, which becomes the best score and is submitted.
        Ball ball = Play.Game("{\"Coins\":10}");
        Play.Place("Coin", 0, 0.5f);
        Play.Place("Bottle", 0, 1f);
        Play.Place("Cake", 0, 2f);
        Play.Until(() => Play.Shown("ResultPanel"));
        Assert.False(ball.gameObject.activeSelf);
        Assert.Equal(11, Play.Save.Coins);
        Assert.Equal(1, Play.Save.Best);
        Assert.Equal("1", Play.Text("Best"));
        Assert.True(Play.Logged("[platform] SubmitScore 1"));
    }

    [Fact]
    public void SaveMeRevivesOnceWithProtection()
    {
        Ball ball = Play.Game();
        Play.Do("ad ready");
        // A cake right ahead, with an ad ready, brings up the SaveMe panel instead of the result.
        HitObject cake = Play.Place("Cake", 0, 0.5f);
        Play.Until(() => Play.Shown("SaveMePanel"));
        Play.Do("wait 0.5");
        // The ball is halted while the panel is open.
        Assert.Equal(0, ball.GetComponent<Rigidbody>().velocity.z);
        Play.Do("click SaveMe");
        Assert.False(Play.Shown("SaveMePanel"));
        // Reviving grants 10 s of protection and logs a SaveMe event. The cake ahead is then
        // smashed without ending the run.
        Assert.Equal(10, ball.GetNoDeathTime());
        Assert.True(Play.Logged("[platform] TrackEvent SaveMe"));
        Play.Until(() => !cake.gameObject.activeSelf);
        Assert.True(ball.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTheRunUntilContinue()
    {
        Ball ball = Play.Game();
        Play.ClearTrack(ball);
        // Pausing shows the panel and asks the platform for a pause interstitial. While paused,
        // the ball's z does not change.
        Play.Do("click Pause", "wait 0.5");
        Assert.True(Play.Shown("PausePanel"));
        Assert.True(Play.Logged("[platform] ShowInterstitialForPausePage"));
        float z = ball.transform.position.z;
        Play.Do("wait 0.5");
        Assert.Equal(z, ball.transform.position.z);
        Play.Do("click Continue", "wait 0.5");
        Assert.False(Play.Shown("PausePanel"));
        Assert.True(ball.transform.position.z > z);
        // The back key toggles the pause panel both ways.
        Play.Do("key escape");
        Assert.True(Play.Shown("PausePanel"));
        Play.Do("key escape");
        Assert.False(Play.Shown("PausePanel"));
        // PauseRestart replaces the Ball with a new instance, and PauseHome returns to the home
        // scene.
        Play.Do("click Pause", "click PauseRestart", "wait 1.5");
        Assert.NotSame(ball, Play.Find<Ball>());
        Play.Do("click Pause", "click PauseHome", "wait 1.5");
        Assert.Equal("HomeScene", Play.Scene);
    }

    [Fact]
    public void ATaskCountUnlocksItsBall()
    {
        // Task 10001 starts at 49, so the bottle brings it to 50. That unlocks ball 4: a tip
        // shows, the Ach sound plays and ball 4 becomes owned.
        Play.Game("{\"TaskTimes\":{\"10001\":49}}");
        Play.Place("Bottle", 0, 0.5f);
        Play.Place("Cake", 0, 1.5f);
        Play.Until(() => Play.Find<UIUnlockTips>().m_Ball.childCount == 1);
        Assert.True(Play.Logged("[audio] Ach"));
        Assert.True(GameSaveData.Instance.GetBuyBall(4));
        Play.Until(() => Play.Shown("UnlockPanel"));
        // Use selects the unlocked ball and closes the panel.
        Play.Do("click Use");
        Assert.Equal(4, Play.Save.SelectBall);
        Assert.False(Play.Shown("UnlockPanel"));
    }

    [Fact]
    public void ObstaclesAnimateNearTheBallAndChessPulses()
    {
        Ball ball = Play.Game();
        // Both objects are placed at x -0.15 after the touch at 468. The popcorn's IsPlay flag is
        // off when it is placed and turns on later, and the chess piece's y scale is no longer 1
        // after 1.2 s.
        Play.Do("touch 468");
        HitObject popcorn = Play.Place("Popcorn", -0.15f, 2f);
        HitObject chess = Play.Place("Chess", -0.15f, 4f);
        Animator animator = popcorn.transform.GetChild(0).GetComponent<Animator>();
        Assert.False(animator.GetBool("IsPlay"));
        Play.Until(() => animator.GetBool("IsPlay"));
        Play.Do("wait 1.2");
        Assert.NotEqual(1, chess.transform.GetChild(0).localScale.y);
        // The ball is still active afterwards, so neither object ended the run.
        Assert.True(ball.gameObject.activeSelf);
    }

    [Fact]
    public void SaveDataSurvivesARestart()
    {
        Play.Start("{\"Coins\":7}");
        // Best is changed in memory and written with Save. The second Start reuses the same
        // folder, so both values are read back from the file.
        Play.Save.Best = 12;
        GameSaveData.Instance.Save();
        Play.Start(dir: Play.Dir);
        Assert.Equal(7, Play.Save.Coins);
        Assert.Equal(12, Play.Save.Best);

        // A save file that is not valid JSON gives the defaults: ball 1 selected, no trial ball
        // (-1), no coins and music on.
        Play.Start("not json {");
        Assert.Equal(1, Play.Save.SelectBall);
        Assert.Equal(-1, Play.Save.TryBall);
        Assert.Equal(0, Play.Save.Coins);
        Assert.True(Play.Save.Music);
    }
}
