/*
 * Drives the home menu. On start it plays the "Home" music, turns the saved music flag into volume
 * levels, and shows the close-music indicator only while that flag is off. Button handlers play a
 * click sound, then either pass a scene name to UILoading, call Platform.ShowRank, or toggle the
 * flag. The one flag sets both music and sound volume. Each frame, Escape is forwarded to
 * Platform.BackKey.
 */
using UnityEngine;

public class HomeScene : MonoBehaviour {

    public GameObject            m_NoTouch;

    public GameObject  m_CloseMusicBtn;

    void Start()
    {
        AudioController.GetInstance().PlayMusic("Home");
        // A true flag gives music 0.5 and sound 1.0, and false mutes both; ClickedSoundBtn repeats
        // this mapping after each toggle.
        if (GameSaveData.Instance.SaveData.Music)
        {
            AudioController.GetInstance().SetMusicValue(0.5f);
            AudioController.GetInstance().SetSoundValue(1.0f);
        }
        else if (!GameSaveData.Instance.SaveData.Music)
        {
            AudioController.GetInstance().SetMusicValue(0.0f);
            AudioController.GetInstance().SetSoundValue(0.0f);
        }

        m_CloseMusicBtn.SetActive(!GameSaveData.Instance.SaveData.Music);

        Debug.Log(Application.persistentDataPath);
    }

    public void ClickedPlayBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("GameScene");
    }

    public void HideNoTouch()
    {
        m_NoTouch.SetActive(false);
    }

    public void PlaySound()
    {
        AudioController.GetInstance().PlaySound("Sound");
    }
    
    public void ClickedShopBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        UILoading.GetInstance().InAnimate("ShopScene");
    }

    public void ClickedRankBtn()
    {
        AudioController.GetInstance().PlaySound("button");
        Platform.ShowRank();
    }

    public void ClickedSoundBtn(bool stutas)
    {
        AudioController.GetInstance().PlaySound("button");
        // The parameter is ignored: each click flips the stored flag and saves it before the
        // volumes and indicator are reapplied.
        GameSaveData.Instance.SaveData.Music = !GameSaveData.Instance.SaveData.Music;
        GameSaveData.Instance.Save();

        if (GameSaveData.Instance.SaveData.Music)
        {
            AudioController.GetInstance().SetMusicValue(0.5f);
            AudioController.GetInstance().SetSoundValue(1.0f);
        }
        else if(!GameSaveData.Instance.SaveData.Music)
        {
            AudioController.GetInstance().SetMusicValue(0.0f);
            AudioController.GetInstance().SetSoundValue(0.0f);
        }

        m_CloseMusicBtn.SetActive(!GameSaveData.Instance.SaveData.Music);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Platform.BackKey();
        }
    }
}
