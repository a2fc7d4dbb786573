/*
 * Drives the player's ball through a run. It moves forward at a speed that ramps from 0 to 3 over
 * one second, then rises by 0.15 every ten seconds up to 6; it follows the pointer sideways within
 * ±0.23 and is launched off spring boards. Trigger pickups add score, coins, shield time or a
 * timed switch to a second track, and each one bumps a task counter that may unlock a ball through
 * TaskBall. A hit on any other non-floor collider ends the run unless shield time is left or a
 * one-time revive offer is shown; Saveme and ClickedCancel resolve that offer. m_StopGame is read
 * by physics, the speed ramp and both countdowns, so pausing freezes them all.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    public UIEffect m_Effect;
    public Transform m_Shadow;
    public MainCamera m_Camera;
    public DragBall m_DragBall;
    /// <summary>
    /// Kept at the ball's z on the x = 0, y = 0 line every physics step; effects are placed
    /// relative to it, and flying coins and m_CoinPos are parented to it.
    /// </summary>
    public Transform m_Follow;
    public SceneEffect m_SceneEffect;

    /// <summary>
    /// Deactivated when the run ends, alongside the ball and its shadow.
    /// </summary>
    public List<GameObject> m_BallEffect = new List<GameObject>();

    /// <summary>
    /// Only one entry is active at a time: index 0 during normal play, index 1 while the key effect
    /// lasts.
    /// </summary>
    public List<GameObject> m_Track = new List<GameObject>();

    private Rigidbody m_Rigidbody;
    /// <summary>
    /// Forward z velocity: tweened to 3 in Start, raised by AddSpeed, capped at 6, and also used as
    /// the forward speed of spring board launches.
    /// </summary>
    private float m_NowSpeed;
    /// <summary>
    /// True from leaving a spring board until the next Floor contact; while set, FixedUpdate
    /// neither overwrites velocity nor steers, so gravity shapes the arc.
    /// </summary>
    private bool m_JumpFlag;
    private float m_BallXMaxOffset = 0.23f;

    /// <summary>
    /// Position exchanged with the ball on each track switch; it starts at zero, which SaveBallPos
    /// turns into z = 5 on the first switch.
    /// </summary>
    private Vector3 m_BallPos;

    private bool m_StopGame;
    /// <summary>
    /// Seconds of shield left; while above zero, obstacle hits are harmless.
    /// </summary>
    private float m_NoDeathTime;
    public UIGameScore m_UIGameScore;
    private int m_Score;
    public UIConis m_UICoins;
    private int m_Coins;

    /// <summary>
    /// Shield pickups this run, reported to task 10010 when the run ends.
    /// </summary>
    private int m_Duns;

    /// <summary>
    /// Spring board launches this run, reported to task 10011 when the run ends.
    /// </summary>
    private int m_Jump;

    public UIResult m_UIResult;

    /// <summary>
    /// Seconds left on the second track; SetTrackWaitTime counts it down.
    /// </summary>
    private float m_SpecialModelTime;

    public Dun m_HuDun;

    public UIUnlockTips m_UIUnlockTips;

    public UISaveMe m_SavemeDialog;
    /// <summary>
    /// Set once a revive is used, so the revive dialog is never offered again in this run.
    /// </summary>
    private bool m_SaveMe;

    public UIUnlock m_UIUlock;
    /// <summary>
    /// Last ball unlocked in this run by TaskBall, or -1 if none; ClickedCancel offers it in the
    /// unlock dialog.
    /// </summary>
    private int m_UnlockBallIndex = -1;

    public Transform m_CoinPos;

    public UIPause m_UIPause;

    /// <summary>
    /// True while the revive dialog is open, so Escape declines the revive instead of pausing.
    /// </summary>
    private bool m_IsDie;

    private void Start()
    {
        m_Rigidbody = transform.GetComponent<Rigidbody>();

        // Speed rises from 0 to 3 over one second; AddSpeed first adds to it ten seconds later.
        DOTween.To(() => m_NowSpeed, s => m_NowSpeed = s, 3, 1);
        SetTrack(0);
        StartCoroutine(AddSpeed());

        InitBall();

        m_HuDun.Hide();
        // Parents the coin target to m_Follow, so its local position returned by
        // GetCoinsFlyPosition is relative to the object that collected coins fly under.
        m_CoinPos.parent = m_Follow;

        // Event 1 delivers the outcome of the revive video to Saveme; OnDestroy removes the
        // listener, so a destroyed ball gets no calls.
        NotificationCenter.GetInstance().AddEventListener(1u, Saveme);
    }

    private void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveEventListener(1u, Saveme);
    }



    /// <summary>
    /// A trial ball (TryBall other than -1) replaces the selected one for this run only. It is
    /// reset to -1 and saved right after the model is instantiated as a child, so the next run uses
    /// SelectBall again.
    /// </summary>
    private void InitBall()
    {
        int index = GameSaveData.Instance.SaveData.SelectBall;
        if (GameSaveData.Instance.SaveData.TryBall != -1)
        {
            index = GameSaveData.Instance.SaveData.TryBall;

        }
        ShopConfigItemData data = GameConfigData.Instance.ShopData.GetDateWithIndex(index);
        // The model prefab is loaded from Resources under Ball/ by the shop entry's name.
        GameObject prefab = (GameObject)Resources.Load("Ball/" + data.Name);
        GameObject ball = Instantiate(prefab, transform);

        if (GameSaveData.Instance.SaveData.TryBall != -1)
        {
            GameSaveData.Instance.SaveData.TryBall = -1;
            GameSaveData.Instance.Save();
        }

    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!m_IsDie)
            {
                // ClickedPasueBtn flips m_StopGame first, so the branch below follows the new
                // state: just paused calls the pause handler, just resumed calls the play handler.
                ClickedPasueBtn();
                if (m_StopGame)
                {
                    m_UIPause.ClickedPauseBtn();

                }
                else
                {
                    m_UIPause.ClickedPlayBtn();

                }
            }
            else
            {
                // While the revive dialog is open, Escape hides it and ends the run as a decline.
                m_SavemeDialog.Hide();
                ClickedCancel();
            }

        }

    }

    private void FixedUpdate()
    {
        if (m_StopGame)
        {
            // Paused or awaiting a revive: velocity is zeroed every step, so the ball stays put.
            m_Rigidbody.velocity = Vector3.zero;
            return;
        }

        if (!m_JumpFlag)
        {
            // Velocity is set, not added, so forward speed is exactly m_NowSpeed and vertical
            // velocity is cleared while rolling; the spin around x is 50 times the speed.
            m_Rigidbody.velocity = new Vector3(0, 0, m_NowSpeed);
            m_Rigidbody.angularVelocity = new Vector3(m_NowSpeed * 50, 0, 0);

            if (Input.GetMouseButton(0))
            {
                // Projects the pointer into the world at the ball's screen depth to get the world
                // x under the finger. A point beyond ±0.23 is ignored rather than clamped: at x =
                // 0.3 the ball keeps its last x.
                Vector3 playerPos = Camera.main.WorldToScreenPoint(transform.position);
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, playerPos.z));
                if (Mathf.Abs(pos.x) <= m_BallXMaxOffset)
                {
                    transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
                }

            }
        }

        // The follow object copies only z, so anything under it moves forward with the ball but
        // not sideways or up.
        m_Follow.position = new Vector3(0, 0, transform.position.z);
        m_Effect.transform.position = transform.position;
        // The shadow sits on the floor at y 0.01, slightly ahead of the ball in z.
        m_Shadow.position = new Vector3(transform.position.x, 0.01f, transform.position.z + 0.025f);
        // The shadow shrinks as the ball rises: at y = 0.1 its scale is 0.25; at y = 0.35 and
        // above it is zero.
        m_Shadow.localScale = Vector3.one * Mathf.Max(0, 0.35f - transform.position.y);
    }

    /// <summary>
    /// Adds 0.15 every 10 seconds, not while paused, capped at 6, so from 3 the cap is reached
    /// after 20 steps, about 200 seconds of play.
    /// </summary>
    IEnumerator AddSpeed()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            if (!m_StopGame)
            {
                m_NowSpeed += 0.15f;
            }
            if (m_NowSpeed >= 6)
            {
                m_NowSpeed = 6;
            }
        }
    }


    /// <summary>
    /// Floor contact ends a jump. Any other contact except a spring board is lethal when no shield
    /// time is left; with shield time, the obstacle plays a threefold effect, a hit sound and
    /// m_Camera.SetZhengdong instead.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Floor")
        {
            m_JumpFlag = false;

        }
        else if (col.transform.tag != "SpringBoard" && m_NoDeathTime <= 0)
        {
            // The revive dialog is offered only before the first revive and only when
            // Platform.VideoAdIsReady returns the string "true"; otherwise the run ends at once.
            if (!m_SaveMe && Platform.VideoAdIsReady() == "true")
            {
                // Stopping the game freezes the ball in FixedUpdate until Saveme or ClickedCancel
                // resolves the dialog.
                m_StopGame = true;
                m_IsDie = true;
                m_SavemeDialog.Show();
            }
            else
            {
                m_Effect.ShowBottleEffect(m_Follow, col.transform);

                ClickedCancel();
            }

        }
        else if (col.transform.tag != "SpringBoard" && m_NoDeathTime > 0)
        {
            m_Effect.ShowBottleEffect(m_Follow, col.transform);
            m_Effect.ShowBottleEffect(m_Follow, col.transform);
            m_Effect.ShowBottleEffect(m_Follow, col.transform);

            AudioController.GetInstance().PlaySound("Hit");
            m_Camera.SetZhengdong();

        }
    }


    public void ClickedSaveme()
    {

    }

    /// <summary>
    /// Handles the revive result: true resumes play with ten seconds of shield and steps the ball
    /// back 0.1 along z; false ends the run as a decline.
    /// </summary>
    public void Saveme(Notification msg)
    {
        bool watched = (bool)msg.data;
        if (watched)
        {
            Platform.TrackEvent("SaveMe");

            m_StopGame = false;
            m_NoDeathTime += 10;
            m_SaveMe = true;
            m_IsDie = false;
            m_HuDun.Show();

            // A revive only follows a hit with no shield time left, and the countdown stops as
            // soon as the time reaches zero, so this starts the only running countdown.
            StartCoroutine(ChangeNoDeathTime());

            AudioController.GetInstance().PlaySound("prop");

            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            // Task 10008 counts revives.
            GameSaveData.Instance.AddTaskDataWithID(10008, 1);
            TaskBall(10008);
        }
        else
        {
            ClickedCancel();
        }

    }


    /// <summary>
    /// Ends the run. It adds the run's coins to the saved total and saves before showing results,
    /// then hides the ball, its shadow and effects. Deaths (10002) are incremented, while coins,
    /// shields, jumps and score are set to this run's totals. Each TaskBall call may unlock a ball.
    /// </summary>
    public void ClickedCancel()
    {
        AudioController.GetInstance().PlaySound("die");

        GameSaveData.Instance.SaveData.Coins += m_Coins;
        GameSaveData.Instance.Save();

        m_UIResult.Show(m_Score, GameSaveData.Instance.SaveData.Best);

        // Deactivating the ball's object also stops its coroutines (speed ramp and countdowns) and
        // its Update calls.
        gameObject.SetActive(false);
        m_Shadow.gameObject.SetActive(false);
        for (int i = 0; i < m_BallEffect.Count; ++i)
        {
            m_BallEffect[i].SetActive(false);
        }

        GameSaveData.Instance.AddTaskDataWithID(10002, 1);
        TaskBall(10002);
        GameSaveData.Instance.SetTaskDataWithID(10012, m_Coins);
        TaskBall(10012);
        GameSaveData.Instance.SetTaskDataWithID(10010, m_Duns);
        TaskBall(10010);
        GameSaveData.Instance.SetTaskDataWithID(10011, m_Jump);
        TaskBall(10011);
        GameSaveData.Instance.SetTaskDataWithID(10009, m_Score);
        TaskBall(10009);

        // Only the last ball unlocked in this run is offered here; any earlier unlocks were
        // already marked as bought in TaskBall.
        if (m_UnlockBallIndex >= 0)
        {
            
            ShopConfigItemData data = GameConfigData.Instance.ShopData.GetDateWithIndex(m_UnlockBallIndex);
            if (data != null)
            {
                m_UIUlock.Show(data.Name, data.Index);
            }
        }
    }




    /// <summary>
    /// The launch happens on leaving a spring board, not on touching it: 3 upward at the current
    /// forward speed, kept by m_JumpFlag until Floor is touched.
    /// </summary>
    private void OnCollisionExit(Collision col)
    {
        if (col.transform.tag == "SpringBoard")
        {
            m_JumpFlag = true;
            m_Jump++;
            m_Rigidbody.velocity = new Vector3(0, 3f, m_NowSpeed);
            AudioController.GetInstance().PlaySound("jump");
            GameSaveData.Instance.AddTaskDataWithID(10003, 1);
            TaskBall(10003);
        }

    }

    private void OnTriggerEnter(Collider col)
    {
        // Each bottle passed through adds one point and counts toward task 10001.
        if (col.transform.tag == "Bottle")
        {
            m_Score += 1;
            m_UIGameScore.UpdateScore(m_Score);
            m_Effect.ShowBottleEffect(m_Follow, col.transform);

            m_Camera.CreateCameraAnimate();
            GameSaveData.Instance.AddTaskDataWithID(10001, 1);
            TaskBall(10001);

            AudioController.GetInstance().ResetCoinsPitch();
        }
        else if (col.transform.tag == "Key")
        {
            // Picking a key sets 65 seconds on the second track: SetTrackForTime switches to track
            // 1 after 0.75 s, and SetTrackWaitTime counts down to switch back.
            m_SpecialModelTime = 65;

            m_SceneEffect.Show();

            // The collider's parent object is hidden, so the whole pickup disappears.
            col.transform.parent.gameObject.SetActive(false);

            StartCoroutine(SetTrackForTime(1));
            StartCoroutine(SetTrackWaitTime());

            AudioController.GetInstance().PlaySound("prop");

            GameSaveData.Instance.AddTaskDataWithID(10005, 1);
            TaskBall(10005);

            AudioController.GetInstance().ResetCoinsPitch();

        }
        else if (col.transform.tag == "Shield")
        {
            m_Duns++;
            m_HuDun.Show();
            // Shield time stacks: each pickup adds ten seconds, counted down by the one countdown
            // that runs while any protection is left.
            if (m_NoDeathTime <= 0)
            {
                StartCoroutine(ChangeNoDeathTime());
            }
            m_NoDeathTime += 10;

            col.transform.parent.gameObject.SetActive(false);

            AudioController.GetInstance().PlaySound("prop");

            GameSaveData.Instance.AddTaskDataWithID(10004, 1);
            TaskBall(10004);

            AudioController.GetInstance().ResetCoinsPitch();
        }
        else if (col.transform.tag == "Coin")
        {
            // The coin's own trigger handler flies it toward the ball; here only the count,
            // display and task 10006 change.
            m_Coins += 1;
            m_UICoins.UpdateCoins(m_Coins);
            m_Effect.ShowCoinsEffect(m_Follow, col.transform);

            GameSaveData.Instance.AddTaskDataWithID(10006, 1);
            TaskBall(10006);

        }
        else if (col.transform.tag == "ChestBox")
        {
            // A chest box is worth five coins.
            m_Coins += 5;
            m_UICoins.UpdateCoins(m_Coins);
            m_Effect.ShowBoxEffect(m_Follow, col.transform);

            col.transform.parent.gameObject.SetActive(false);

            GameSaveData.Instance.AddTaskDataWithID(10007, 1);
            TaskBall(10007);

            AudioController.GetInstance().PlaySound("Box");
            AudioController.GetInstance().ResetCoinsPitch();
        }

    }


    /// <summary>
    /// Ticks shield time once per second, skipping ticks while paused, and reschedules itself until
    /// the time runs out; it then clamps the time to zero and hides the shield. One pickup gives
    /// ten ticks.
    /// </summary>
    IEnumerator ChangeNoDeathTime()
    {
        yield return new WaitForSeconds(1);
        if (!m_StopGame)
        {
            m_NoDeathTime -= 1;
        }

        if (m_NoDeathTime > 0)
        {
            StartCoroutine(ChangeNoDeathTime());
        }
        else
        {
            m_NoDeathTime = 0;
            m_HuDun.gameObject.SetActive(false);
        }
    }

    public float GetNoDeathTime()
    {
        return m_NoDeathTime;
    }



    public Vector3 GetCoinsFlyPosition()
    {
        return m_CoinPos.localPosition;
    }

    public Transform GetBallFollowObject()
    {
        return m_Follow;
    }



    /// <summary>
    /// Activates the track at index and deactivates the rest; an index outside the list leaves
    /// every track inactive. Music is "Game" plus index + 1, so track 0 plays Game1.
    /// </summary>
    private void SetTrack(int index)
    {
        for (int i = 0; i < m_Track.Count; ++i)
        {
            if (index == i)
            {
                m_Track[i].SetActive(true);
            }
            else
            {
                m_Track[i].SetActive(false);
            }
        }

        AudioController.GetInstance().PlayMusic("Game" + (index + 1));
    }

    /// <summary>
    /// Counts m_SpecialModelTime down once per second, not while paused, and switches back to track
    /// 0 once it is at or below zero; otherwise it reschedules itself.
    /// </summary>
    IEnumerator SetTrackWaitTime()
    {
        yield return new WaitForSeconds(1);
        if (!m_StopGame)
        {
            m_SpecialModelTime -= 1;

        }
        if (m_SpecialModelTime <= 0)
        {
            StartCoroutine(SetTrackForTime(0));

        }
        else
        {
            StartCoroutine(SetTrackWaitTime());
        }
    }

    /// <summary>
    /// Shows the scene effect, waits 0.75 s, then moves the ball and switches tracks.
    /// </summary>
    IEnumerator SetTrackForTime(int index)
    {
        m_SceneEffect.Show();

        yield return new WaitForSeconds(0.75f);

        SaveBallPos(index);

        SetTrack(index);

        // Coins still flying under m_Follow go back to their parent and hide; the loop runs
        // backward because reparenting removes each coin from m_Follow's children.
        for (int i = m_Follow.childCount - 1; i >= 0; i--)
        {
            Transform obj = m_Follow.GetChild(i);
            if (obj.tag == "Coin")
            {
                obj.GetComponent<CoinObject>().UpdateParent();
            }
        }

    }

    /// <summary>
    /// Swaps the ball between tracks. It moves to the stored position stepped back 5 in z (or to z
    /// = 5 when the stored z is below 5) and stores where it was. Example: a first switch at z 120
    /// places the ball at z 5 and stores 120; the switch back moves it to z 115.
    /// </summary>
    private void SaveBallPos(int index)
    {
        Vector3 curr = transform.position;

        if (m_BallPos.z >= 5)
        {
            m_BallPos.z -= 5;
        }
        else
        {
            m_BallPos.z = 5;
        }

        transform.position = m_BallPos;

        m_BallPos = curr;

        m_Camera.SetUpdateMaxZ();

        UpdateTrackPos(index, transform.position);
    }


    /// <summary>
    /// Lays the target track's children whose names contain "guidao" end to end ahead of the ball,
    /// in child order, 44 apart starting at ball z − 5 + 44. Example: with the ball at z 5 they go
    /// to 44, 88, 132 and so on; other children are not moved.
    /// </summary>
    private void UpdateTrackPos(int index, Vector3 pos)
    {
        float currZ = pos.z - 5;
        for (int i = 0; i < m_Track[index].transform.childCount; i++)
        {
            Transform obj = m_Track[index].transform.GetChild(i);
            if (obj.name.Contains("guidao"))
            {
                currZ += 44;
                obj.position = new Vector3(obj.position.x, obj.position.y, currZ);
            }
        }
    }


    /// <summary>
    /// Toggles m_StopGame; it serves both pause and resume.
    /// </summary>
    public void ClickedPasueBtn()
    {
        if (!m_StopGame)
        {
            m_StopGame = true;
        }
        else
        {
            m_StopGame = false;
        }
    }


    /// <summary>
    /// Finds the shop ball tied to this task id; a null result means no ball is tied to it. Once
    /// the saved task count reaches the ball's Times and the ball is not owned, it marks the ball
    /// bought, records it for the end-of-run unlock dialog and shows a tip. Owned balls are
    /// skipped, so each ball unlocks once.
    /// </summary>
    private void TaskBall(int taskid)
    {
        ShopConfigItemData data = GameConfigData.Instance.ShopData.GetDateWithSaveId(taskid);
        if (data != null)
        {
            int num = GameSaveData.Instance.GetTaskTimes(taskid);
            if (num >= data.Times)
            {
                if (!GameSaveData.Instance.GetBuyBall(data.Index))
                {
                    m_UnlockBallIndex = data.Index;
                    GameSaveData.Instance.SetBuyBall(data.Index);

                    m_UIUnlockTips.Show(data.Name);

                    AudioController.GetInstance().PlaySound("Ach");
                }
            }
        }
    }



}
