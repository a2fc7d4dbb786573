/*
 * Base for pooled track objects. Show and Hide toggle active state, which the manager uses to find
 * idle instances, and Type holds the kind name the instance was spawned as.
 */
using UnityEngine;

public class HitObject : MonoBehaviour
{
    public GameObject m_HideEffect;

    protected string m_Type;
    public string Type { get => m_Type; set => m_Type = value; }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// The effect is spawned as a sibling at this object's position, so hiding this object leaves
    /// the effect visible.
    /// </summary>
    public void CreateHideEffect()
    {
        var effect = Instantiate(m_HideEffect, transform.parent);
        effect.transform.position = transform.position;
    }
}
