using UnityEngine;
using DG.Tweening;

public class UIUnlockTips : MonoBehaviour
{
    public Transform m_Ball;

    private float m_PosY;

    void Awake()
    {
        m_PosY = transform.localPosition.y;
    }

    public void Show(string name)
    {
        // Kills any running slide; the moves go to heights kept from Awake, so a slide cut short
        // leaves no offset.
        transform.DOKill();
        for (int i = 0; i < m_Ball.childCount; i++)
        {
            Destroy(m_Ball.GetChild(i).gameObject);
        }
        GameObject ball = (GameObject)Resources.Load("UIBall/" + name);
        Instantiate(ball, m_Ball);
        Sequence seq = DOTween.Sequence();
        // Slides 71 below its resting height, holds 3 seconds, then slides back to it.
        seq.Append(transform.DOLocalMoveY(m_PosY - 71, 0.5f));
        seq.AppendInterval(3);
        seq.Append(transform.DOLocalMoveY(m_PosY, 0.5f));
    }
}
