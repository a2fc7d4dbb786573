/*
 * When a ball with no-death time left hits this model, its hit object plays the hide effect and
 * hides.
 */
using UnityEngine;

public class Pencil : ModelObject
{
    void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Ball" && col.transform.GetComponent<Ball>().GetNoDeathTime() > 0f)
        {
            m_HitObject.CreateHideEffect();
            m_HitObject.Hide();
        }
    }
}
