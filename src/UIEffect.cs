/*
 * Spawns coin, bottle or box effect prefabs as children of a given parent, placed at the target's
 * world position raised 0.08 on y; the box effect also sits 0.2 further along z.
 */
using UnityEngine;
using DG.Tweening;

public class UIEffect : MonoBehaviour
{
    public GameObject m_CoinsEffectPrefab;
    public GameObject m_BottleEffectPrefab;
    public GameObject m_BoxEffectPrefab;

    public void ShowCoinsEffect(Transform parent, Transform target)
    {
        var coins = Instantiate(m_CoinsEffectPrefab, parent);
        // The position is set in world space after parenting, so the parent's transform does not
        // offset it.
        coins.transform.position = new Vector3(target.position.x, target.position.y + 0.08f, target.position.z);
    }

    public void ShowBottleEffect(Transform parent, Transform target)
    {
        var bottle = Instantiate(m_BottleEffectPrefab, parent);
        bottle.transform.position = new Vector3(target.position.x, target.position.y + 0.08f, target.position.z);
    }

    public void ShowBoxEffect(Transform parent, Transform target)
    {
        var box = Instantiate(m_BoxEffectPrefab, parent);
        box.transform.position = new Vector3(target.position.x, target.position.y + 0.08f, target.position.z + 0.2f);
    }
}
