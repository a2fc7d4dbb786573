/*
 * Visual model linked to a HitObject that gives subclasses beat-timed scaling. UpdateSample reads
 * the beat length from AudioController once and sets a flag.
 */
using DG.Tweening;
using UnityEngine;

public class ModelObject : MonoBehaviour
{
    public HitObject m_HitObject;

    protected float m_Sample;

    private float m_BpmTime;

    private bool m_UpdateFlag;

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void UpdateSample()
    {
        if (!m_UpdateFlag)
        {
            m_UpdateFlag = true;
            m_BpmTime = AudioController.GetInstance().GetBpmTime();
        }
    }

    /// <summary>
    /// Acts only after UpdateSample; it kills running tweens, then scales to (0.75, 1.25, 0.75)
    /// over one beat and back, looping endlessly.
    /// </summary>
    public void UpdateScale()
    {
        if (m_UpdateFlag)
        {
            transform.DOKill();
            transform.DOScaleX(0.75f, m_BpmTime).SetLoops(-1, LoopType.Yoyo);
            transform.DOScaleY(1.25f, m_BpmTime).SetLoops(-1, LoopType.Yoyo);
            transform.DOScaleZ(0.75f, m_BpmTime).SetLoops(-1, LoopType.Yoyo).OnComplete(() =>
            {
                m_UpdateFlag = false;
            });
        }
    }



}
