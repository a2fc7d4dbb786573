/*
 * Records the world x under the pointer when a drag begins and on each drag event, for reading
 * through GetPositionX.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragBall : MonoBehaviour
{
    public Canvas m_TouchCanvas;

    private float m_PositionX;
    public void OnBeginDrag(BaseEventData data)
    {
        SetPosition();
    }

    public void OnDrag(BaseEventData data)
    {
        SetPosition();
    }

    private void SetPosition()
    {
        // Input.mousePosition has z 0, so the point is converted at zero distance from the camera.
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        m_PositionX = mousePosition.x;

        Debug.Log(m_PositionX);
    }

    public float GetPositionX()
    {
        return m_PositionX;
    }
}
