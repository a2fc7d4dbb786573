/*
 * Cycles an Image through the listed colors without end: each one-second fade starts the next when
 * it completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIBgColor : MonoBehaviour {

    public List<Color>     m_Color = new List<Color>();
    int                    m_Index;
    float                  m_Time;

    Image                  m_CurColor;

	void Start () {

        m_CurColor = GetComponent<Image>();

        // Starts on the first color. The modulo wraps the index, so with 3 colors the fades go to
        // 1, 2, 0, 1 and so on. An empty list makes the modulo throw.
        m_CurColor.color = m_Color[m_Index % m_Color.Count];

        UpdateColor();
	}


    ///<summary>
    ///设置新的颜色
    ///</summary>
    void UpdateColor()
    {
        m_Index++;

        m_CurColor.DOColor(m_Color[m_Index % m_Color.Count], 1.0f)
                  .OnComplete(() => {
                        UpdateColor();
                  });
    }
}
