/*
 * Game-over panel. Show fills in the current and best scores, saves and submits a new best,
 * restarts its tweens and counts deaths to pace interstitial ads; the buttons route through the
 * loading overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UIResult : MonoBehaviour
{
    public Text m_CurScore;
    public Text m_BestScore;

    public List<UIDoTween> m_DoTween = new List<UIDoTween>();

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show(int score, int best)
    {
        // Activated first, since a coroutine cannot start on an inactive object and ShowAd may be
        // started below.
        gameObject.SetActive(true);
        // Only a strictly higher score counts: if it equals best, the old best is shown and
        // nothing is saved or submitted.
        if (score > best)
        {
            UpdateBestScore(score);
            GameSaveData.Instance.SaveData.Best = score;
            GameSaveData.Instance.Save();
            
            Platform.SubmitScore(score);
        }
        else
        {
            UpdateBestScore(best);
        }
        UpdateCurScore(score);
        for (int i = 0; i < m_DoTween.Count; i++)
        {
            m_DoTween[i].ReStart();
        }
        GameConfigData.Instance.allDieTimes++;
        // Counts every Show call; the ad is scheduled on the 3rd, 6th, 9th call and so on, and
        // appears one second later via ShowAd.
        if (GameConfigData.Instance.allDieTimes!=0 && GameConfigData.Instance.allDieTimes % 3 == 0)
        {
            StartCoroutine(ShowAd());
        }
    }

    public void ClickedHomeBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("HomeScene");
    }

    public void ClickedRestart()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("GameScene");
    }

    public void ClickedVideoBtn()
    {
        AudioController.GetInstance().PlaySound("button");
    }

    private void UpdateCurScore(int score)
    {
        m_CurScore.text = score.ToString();
    }

    private void UpdateBestScore(int score)
    {
        m_BestScore.text = score.ToString();
    }

    IEnumerator ShowAd()
    {
        yield return new WaitForSeconds(1);
        Platform.ShowInterstitialForOverPage();
    }
}
