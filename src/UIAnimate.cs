/*
 * Plays a squash-and-stretch scale pulse around the scale captured in Awake, and each sequence
 * ends back at that scale.
 */
using UnityEngine;
using DG.Tweening;

public class UIAnimate : MonoBehaviour {

    private Vector3      m_Scale;
	void Awake () {
        m_Scale = transform.localScale;
	}
	

    public void ShowJellyAnimate()
    {
        DG.Tweening.Sequence s = DOTween.Sequence();
        // Steps alternate which axis stretches, with smaller swings each time, from 1.1/0.8 down
        // to 0.95/1.035. The sequence lasts 1.05 s in total and leaves z unchanged.
        s.Append(transform.DOScale(new Vector3(m_Scale.x * 1.1f, m_Scale.y * 0.8f, m_Scale.z), 0.05f));
        s.Append(transform.DOScale(new Vector3(m_Scale.x * 0.8f, m_Scale.y * 1.1f, m_Scale.z), 0.1f));
        s.Append(transform.DOScale(new Vector3(m_Scale.x * 1.07f, m_Scale.y * 0.85f, m_Scale.z), 0.1f));
        s.Append(transform.DOScale(new Vector3(m_Scale.x * 0.85f, m_Scale.y * 1.07f, m_Scale.z), 0.15f));
        s.Append(transform.DOScale(new Vector3(m_Scale.x * 1.05f, m_Scale.y * 0.9f, m_Scale.z), 0.2f));
        s.Append(transform.DOScale(new Vector3(m_Scale.x * 0.95f, m_Scale.y * 1.035f, m_Scale.z), 0.2f));
        s.Append(transform.DOScale(m_Scale, 0.25f));
        s.SetAutoKill(true);
    }
}
