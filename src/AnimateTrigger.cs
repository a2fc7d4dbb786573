/*
 * Starts the assigned ObjectAnimator's animation when a collider tagged Ball enters this object's
 * trigger.
 */
using UnityEngine;

public class AnimateTrigger : MonoBehaviour
{
    public ObjectAnimator m_Animator;
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Ball")
        {
            m_Animator.Play();
        }
    }

}
