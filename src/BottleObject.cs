/*
 * Pooled bottle that, while shown, holds still with gravity off and switches to a random material
 * every half second. When the ball hits it, AddForce turns gravity on, launches it with spin,
 * plays a random sound and hides it after 0.9 s; reaching an AfterTrigger collider also hides it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BottleObject : HitObject
{
    public MeshRenderer m_Bottle;

    public List<Material> m_Material = new List<Material>();

    /// <summary>
    /// Reschedules itself every 0.5 s; deactivating the object stops the chain, and Show starts a
    /// new one.
    /// </summary>
    IEnumerator BpttleAnimation()
    {
        int index = Random.Range(0, m_Material.Count);
        m_Bottle.material = m_Material[index];

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(BpttleAnimation());
    }




    /// <summary>
    /// Resets the physics state and appearance a reused bottle kept from its last launch.
    /// </summary>
    private void Init()
    {
        transform.GetComponent<Rigidbody>().useGravity = false;
        transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        transform.localRotation = Quaternion.Euler(0, -180, 0);

        m_Bottle.material = m_Material[0];

        StartCoroutine(BpttleAnimation());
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

    }

    IEnumerator HideTime()
    {
        yield return new WaitForSeconds(0.9f);

        Hide();
    }


    public void AddForce(Vector3 pos)
    {
        // Only the x part of the bottle-to-ball direction survives; y and z are forced to 1.
        // Example: ball directly to the right gives (1,1,1), normalized x ≈ 0.58, so the force is
        // about (−115, 250, 500), away from the ball, up and forward.
        Vector3 collidedir = (pos - transform.position).normalized;
        collidedir.y = 1;
        collidedir.z = 1;
        Vector3 force = new Vector3(-200 * collidedir.normalized.x, 250 * collidedir.y, 500 * collidedir.z);

        transform.GetComponent<Rigidbody>().useGravity = true;
        transform.GetComponent<Rigidbody>().angularVelocity = new Vector3(5000, 0, 0);
        transform.GetComponent<Rigidbody>().AddForceAtPosition(force, pos);

        StartCoroutine(HideTime());

        // Integer Random.Range excludes the upper bound, so the sound is one of death1 to death14.
        int index = Random.Range(1, 15);
        AudioController.GetInstance().PlaySound("death" + index);
    }
}
