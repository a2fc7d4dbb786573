/*
 * Runs a single persistent loading overlay. InAnimate grows its tiles row by row, then loads the
 * scene asynchronously without activating it. Update activates the scene once loading reaches 0.9
 * and starts OutAnimate, which shrinks the tiles in reverse row order and then hides the overlay.
 * The overlay survives scene changes, so the out animation plays over the new scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UILoading : MonoBehaviour
{

    private static UILoading m_UILoading;
    public Transform m_Loading;

    private AsyncOperation m_Async;

    public static UILoading GetInstance()
    {
        return m_UILoading;
    }

    void Awake()
    {
        // The first instance becomes the shared one and survives scene loads, while later copies
        // destroy themselves; either way it starts hidden.
        if (m_UILoading == null)
        {
            m_UILoading = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (m_UILoading != this)
        {
            Destroy(gameObject);
        }
        gameObject.SetActive(false);
    }

    public void InAnimate(string scene)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < m_Loading.childCount; i++)
        {
            Transform content = m_Loading.GetChild(i);
            for (int j = 0; j < content.childCount; j++)
            {
                Transform item = content.GetChild(j);
                item.localScale = Vector3.zero;
                // Row i waits i*0.05s, so with 4 rows the last row starts at 0.15s and ends at
                // 0.65s. Only the last item of the last row starts loading, so that row needs at
                // least one item.
                if (i == m_Loading.childCount - 1 && j == content.childCount - 1)
                {
                    item.DOScale(1, 0.5f).SetDelay(i * 0.05f).OnComplete(() =>
                      {
                          StartCoroutine(LoadingScene(scene));
                      });
                }
                else
                {
                    item.DOScale(1, 0.5f).SetDelay(i * 0.05f);
                }
            }
        }
    }

    public void OutAnimate()
    {
        for (int i = m_Loading.childCount - 1; i >= 0; i--)
        {
            Transform content = m_Loading.GetChild(i);
            for (int j = 0; j < content.childCount; j++)
            {
                Transform item = content.GetChild(j);
                if (i == 0 && j == content.childCount - 1)
                {
                    item.DOScale(0, 0.5f)
                   .SetDelay((m_Loading.childCount - 1 - i) * 0.05f)
                   .OnComplete(() => { gameObject.SetActive(false); });
                }
                else
                {
                    item.DOScale(0, 0.5f).SetDelay((m_Loading.childCount - 1 - i) * 0.05f);
                }
            }
        }
    }

    IEnumerator LoadingScene(string scenes)
    {
        m_Async = SceneManager.LoadSceneAsync(scenes);
        // Holding activation makes loading stop at progress 0.9 until Update releases it.
        m_Async.allowSceneActivation = false;
        yield return m_Async;
    }

    void Update()
    {
        if (m_Async != null && m_Async.progress >= 0.9f)
        {
            // Turning activation on makes this check true only once per load, so OutAnimate starts
            // once rather than every frame.
            if (!m_Async.allowSceneActivation)
            {
                m_Async.allowSceneActivation = true;
                OutAnimate();
            }
        }
    }
}
