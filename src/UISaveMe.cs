/*
 * Save-me prompt hidden at start: accepting requests a save-me video reward, and either button
 * closes the prompt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UISaveMe : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ClickedSaveMeBtn()
    {
        // In the Windows editor the reward is granted at once through LocalVideoReward; elsewhere
        // the video plays only if VideoAdIsReady reports true, and otherwise nothing happens.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Platform.videoType = VideoType.VideoType_Saveme;
            Platform.LocalVideoReward("true");
        }
        else
        {
            if (Platform.VideoAdIsReady().Contains("true"))
            {
                Platform.videoType = VideoType.VideoType_Saveme;
                Platform.ShowVideo();
            }
        }
        gameObject.SetActive(false);
    }

    public void ClickedCancelBtn()
    {
        gameObject.SetActive(false);
    }
}
