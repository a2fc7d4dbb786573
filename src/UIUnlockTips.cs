using UnityEngine;
using DG.Tweening;

public class UIUnlockTips : MonoBehaviour
{
    public Transform m_Ball;

    public void Show(string name)
    {
        // Kills any running slide so repeated calls don't stack offsets.
        transform.DOKill();
        for (int i = 0; i < m_Ball.childCount; i++)
        {
            Destroy(m_Ball.GetChild(i).gameObject);
        }
        GameObject ball = (GameObject)Resources.Load("UIBall/" + name);
        Instantiate(ball, m_Ball);
        Sequence seq = DOTween.Sequence();
        // Relative moves: slides 71 down, holds 3 seconds, then slides back, leaving it where it
        // began.
        seq.Append(transform.DOLocalMoveY(-71, 0.5f).SetRelative());
        seq.AppendInterval(3);
        seq.Append(transform.DOLocalMoveY(71, 0.5f).SetRelative());
    }
}
