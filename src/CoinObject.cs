/*
 * Pooled coin placed at height 0.12 and scale 10 on each Show. When the ball touches it, it plays
 * a sound, is reparented under the ball's follow object and, over 0.75 s, tweens to 0.16 above the
 * coin target while shrinking to 6. It then returns to its original parent and hides.
 */
using DG.Tweening;
using UnityEngine;

public class CoinObject : HitObject
{

    private Transform m_Target;

    private Transform m_Parent;

    private void Init()
    {
        transform.position = new Vector3(transform.position.x, 0.12f, transform.position.z);
        transform.localScale = new Vector3(10, 10, 10);


    }


    public override void Show()
    {
        base.Show();

        Init();
    }


    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "AfterTrigger")
        {
            Hide();
        }
        else if (col.tag == "Ball")
        {
            m_Target = col.transform;

            AudioController.GetInstance().PlayCoins("coins");

            // The original parent is remembered so the coin can be handed back when the flight
            // ends or is cut short.
            m_Parent = transform.parent;
            transform.parent = m_Target.GetComponent<Ball>().GetBallFollowObject();

            Vector3 pos = m_Target.GetComponent<Ball>().GetCoinsFlyPosition();
            pos = new Vector3(pos.x, pos.y + 0.16f, pos.z);

            transform.DOLocalMove(pos, 0.75f).SetEase(Ease.InQuad);
            transform.DOScale(6, 0.75f).OnComplete(() =>
            {
                transform.parent = m_Parent;
                Hide();
            });
        }
    }


    /// <summary>
    /// Called by Ball on a track switch so a coin in flight returns to the parent it was taken from
    /// before hiding.
    /// </summary>
    public void UpdateParent()
    {
        transform.parent = m_Parent;
        Hide();
    }
}
