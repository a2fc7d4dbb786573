/*
 * Follows a target along z at x = 0 and the starting height, kept behind or ahead by the
 * horizontal share of m_Distance at the camera's pitch. SetUpdateMaxZ snaps the camera to the
 * target's z and sets the z the target must reach before FixedUpdate starts following. DOTween
 * plays a shake animation and a field-of-view pulse.
 */
using UnityEngine;
using DG.Tweening;

public class MainCamera : MonoBehaviour {

    public Transform            m_Target;
    public float                  m_Distance;

    Vector3                 m_OffsetPos;
    float                      m_UpdateMaxZ = 1.0f;

	void Start () {
        m_OffsetPos = transform.position;

        SetUpdateMaxZ();
	}

    public void SetZhengdong()
    {
        GetComponent<DOTweenAnimation>().DORestart();
    }

    public void SetUpdateMaxZ()
    {
        float a = transform.eulerAngles.x;

        // Horizontal part of the distance at the current pitch: a pitch of 60 degrees and a
        // distance of 10 give 5.
        float o = Mathf.Cos(a * Mathf.PI / 180.0f) * m_Distance;

        m_UpdateMaxZ = m_Target.position.z - o;

        transform.position = new Vector3(0.0f, m_OffsetPos.y, m_Target.position.z);
    }

    void FixedUpdate()
    {
        if (m_Target.position.z >= m_UpdateMaxZ)
        {
            UpdatePosition();
        }
    }

    void UpdatePosition()
    {
        float a = transform.eulerAngles.x;

        float o = Mathf.Cos(a * Mathf.PI / 180.0f) * m_Distance;

        // The lerp factor of 100 times deltaTime clamps to 1 for any step of 0.01 s or longer, so
        // the camera lands directly on the target point.
        transform.position = Vector3.Lerp(transform.position, new Vector3(0.0f, m_OffsetPos.y, m_Target.position.z + o), 100.0f * Time.deltaTime);
    }

    public void CreateCameraAnimate()
    {
        // Narrows the field of view to 55 over 0.25 s, then restores it to 60 over another 0.25 s.
        DOTween.To(() => transform.GetComponent<Camera>().fieldOfView, s => transform.GetComponent<Camera>().fieldOfView = s, 55f, 0.25f)
               .SetEase(Ease.InFlash).OnComplete(() => {
                   DOTween.To(() => transform.GetComponent<Camera>().fieldOfView, s => transform.GetComponent<Camera>().fieldOfView = s, 60f, 0.25f).SetEase(Ease.OutFlash);

               });
    }
}
