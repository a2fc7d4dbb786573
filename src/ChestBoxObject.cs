/*
 * Pooled chest box that is lifted to height 0.1 on each Show, keeping its x and z, and hides
 * itself on reaching a collider tagged AfterTrigger.
 */
using DG.Tweening;
using UnityEngine;

public class ChestBoxObject : HitObject
{

    private void Init()
    {
        transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);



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

}
