/*
 * While the ball has shield time, colliding with this doughnut model spawns a hide effect and
 * hides its linked object.
 */
using UnityEngine;

public class Doughnut : ModelObject
{

    private void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Ball" && col.transform.GetComponent<Ball>().GetNoDeathTime() > 0)
        {
            m_HitObject.CreateHideEffect();

            m_HitObject.Hide();
        }
    }
}
