/*
 * Pooled cup object that hides itself on reaching a collider tagged AfterTrigger.
 */
using UnityEngine;

public class CoffeeCupObject : HitObject
{

    public override void Show()
    {
        base.Show();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "AfterTrigger")
        {
            Hide();
        }

    }
}
