/*
 * Restarts each DOTween animation in the list in order; an empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UIDoTween : MonoBehaviour {

    public List<DOTweenAnimation>      m_Animation = new List<DOTweenAnimation>();

    public void ReStart()
    {
        for(int i = 0; i < m_Animation.Count; i++)
        {
            m_Animation[i].DORestart();
        }
    }
}
