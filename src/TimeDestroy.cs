/*
 * Destroys its own GameObject m_DestroyTime seconds after Awake.
 */
using UnityEngine;

public class TimeDestroy : MonoBehaviour {

    public float m_DestroyTime = 1;

    void Awake()
    {
        Destroy(gameObject, m_DestroyTime);
    }
}
