/*
 * Shows the coin count and replays its DOTween animations on each update. It also gives the coin
 * icon's position as a world point for the main camera.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIConis : MonoBehaviour {

    public Canvas           m_Canvas;
    public GameObject       m_CoinsImg;
    public Text             m_CoinsText;
    public UIDoTween        m_UIDoTween;

    public void UpdateCoins(int coins)
    {
        m_CoinsText.text = coins.ToString();

        m_UIDoTween.ReStart();
    }

    public Vector3 GetPosition()
    {
        Vector3 pos = m_Canvas.worldCamera.WorldToScreenPoint(m_CoinsImg.transform.position);
        // The z from the canvas camera's screen point is read here as a distance from the main
        // camera.
        pos = Camera.main.ScreenToWorldPoint(pos);
        return pos;
    }

}
