/*
 * A hit object that hides itself once an AfterTrigger collider enters its trigger.
 */
using UnityEngine;

public class PencilObject : HitObject {

	public override void Show()
	{
		base.Show();
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "AfterTrigger")
        {
            Hide();
        }
    }
}
