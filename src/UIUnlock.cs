/*
 * Unlock popup that shows the named ball prefab; Use selects that ball by index and saves, and
 * Cancel just hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnlock : MonoBehaviour
{
    public Transform m_Ball;

    private int m_Index;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show(string name, int index)
    {
        m_Index = index;
        gameObject.SetActive(true);
        for (int i = 0; i < m_Ball.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed while the
            // previous ball is cleared.
            Destroy(m_Ball.GetChild(i).gameObject);
        }
        GameObject ball = (GameObject)Resources.Load("UIBall/" + name);
        Instantiate(ball, m_Ball);
    }

    public void ClickedUse()
    {
        gameObject.SetActive(false);
        GameSaveData.Instance.SaveData.SelectBall = m_Index;
        GameSaveData.Instance.Save();
    }

    public void ClickedCancel()
    {
        gameObject.SetActive(false);
    }
}
