/*
 * A hit object that hides itself once an AfterTrigger collider leaves its trigger.
 */
using UnityEngine;

public class SpringBoardObject : HitObject
{

	public override void Show()
	{
		base.Show();
	}

    void OnTriggerExit(Collider col)
    {
        if(col.tag == "AfterTrigger")
        {
            Hide();
        }
    }
}
