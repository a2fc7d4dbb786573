/*
 * A hit object that stops its animator and then hides itself when an AfterTrigger collider enters
 * its trigger.
 */
using UnityEngine;

public class PopcornObject : HitObject {

    public ObjectAnimator      m_Animator;

    public override void Show()
    {
        base.Show();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "AfterTrigger")
        {
            m_Animator.Stop();
            Hide();
        }
    }
}
