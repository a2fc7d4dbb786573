/*
 * Each time an AfterTrigger collider enters, moves the parent 88 units further along z.
 */
using UnityEngine;

public class TrackTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "AfterTrigger")
        {
            transform.parent.position = transform.parent.position + new Vector3(0, 0, 88);
        }
    }

}
