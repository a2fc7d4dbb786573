/*
 * When the ball enters this model's trigger, the linked BottleObject is knocked away from the
 * ball's position.
 */
using UnityEngine;

public class Bottle : ModelObject
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Ball")
        {

            (m_HitObject as BottleObject).AddForce(col.transform.position);
        }

    }


}
