/*
 * Shows a score as text and replays the attached UIDoTween animation each time the score changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameScore : MonoBehaviour
{
    public Text m_ScoreText;
    public UIDoTween m_UIDoTween;

    public void UpdateScore(int score)
    {
        m_ScoreText.text = score.ToString();
        m_UIDoTween.ReStart();
    }
}
