/*
 * Show activates the object and restarts each listed DOTween animation. Hide needs a CanvasGroup
 * on the object: it resets alpha to 1 before deactivating, so a faded alpha does not carry into
 * the next Show.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SceneEffect : MonoBehaviour {

    public List<DOTweenAnimation>      m_Animation = new List<DOTweenAnimation>();

    public void Show()
    {
        gameObject.SetActive(true);

        for(int i = 0; i < m_Animation.Count; i++)
        {
            m_Animation[i].DORestart();
        }
    }

    public void Hide()
    {
        transform.GetComponent<CanvasGroup>().alpha = 1.0f;
        gameObject.SetActive(false);
    }
}
