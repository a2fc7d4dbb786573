using UnityEngine;
using DG.Tweening;

public class UIHomeSubBtn : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Counter-rotates against the parent each frame, so the button stays upright while the
        // parent spins.
        transform.localEulerAngles = new Vector3(0, 0, -1 * transform.parent.localEulerAngles.z);
	}
}
