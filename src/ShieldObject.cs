/*
 * A hit object that pins its height to y = 0.1, keeping x and z, each time it is shown. It hides
 * once an AfterTrigger collider enters.
 */
using UnityEngine;

public class ShieldObject : HitObject {

    void Init()
    {
        transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
    }

    public override void Show()
    {
        base.Show();
        Init();
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "AfterTrigger")
        {
            Hide();
        }
    }
}
