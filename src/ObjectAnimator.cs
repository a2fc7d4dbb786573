/*
 * Drives the IsPlay bool of the Animator on the same object: false on Awake and Stop, true on
 * Play.
 */
using DG.Tweening;
using UnityEngine;

public class ObjectAnimator : MonoBehaviour
{
    private Animator m_Animator;


    private void Awake()
    {
        m_Animator = GetComponent<Animator>();

        m_Animator.SetBool("IsPlay", false);
    }


    public void Play()
    {
        m_Animator.SetBool("IsPlay", true);
    }

    public void Stop()
    {
        m_Animator.SetBool("IsPlay", false);
    }
}
