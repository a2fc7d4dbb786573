/*
 * A pause panel hidden at start. The pause button shows it and requests a pause-page interstitial,
 * play hides it again, and home or restart load HomeScene or GameScene through the loading
 * overlay; each click plays the button sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPause : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void ClickedPauseBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        gameObject.SetActive(true);
        Platform.ShowInterstitialForPausePage();
    }

    public void ClickedHomeBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("HomeScene");
    }

    public void ClickedPlayBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        gameObject.SetActive(false);
    }

    public void ClickedRestart()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("GameScene");
    }
}
