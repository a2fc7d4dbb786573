using UnityEngine;

/// <summary>
/// Plays the music and sounds from Resources/Music and Resources/Sound, and while music plays sends
/// the beat to the models every two beats: a pulse goes out on one beat and back on the next.
/// </summary>
public class AudioController : MonoBehaviour
{
    private static AudioController m_AudioController;

    public float m_Bpm = 120;

    public AudioSource m_Music;
    public AudioSource m_Sound;
    public AudioSource m_Coins;

    private float m_BeatTime;

    public static AudioController GetInstance()
    {
        if (m_AudioController == null)
        {
            GameObject obj = new GameObject("AudioController");
            DontDestroyOnLoad(obj);
            m_AudioController = obj.AddComponent<AudioController>();
            m_AudioController.m_Music = obj.AddComponent<AudioSource>();
            m_AudioController.m_Music.loop = true;
            m_AudioController.m_Sound = obj.AddComponent<AudioSource>();
            m_AudioController.m_Coins = obj.AddComponent<AudioSource>();
        }
        return m_AudioController;
    }

    public void PlayMusic(string name)
    {
        m_Music.clip = Resources.Load("Music/" + name) as AudioClip;
        m_Music.Play();
        m_BeatTime = 0;
    }

    public void PlaySound(string name)
    {
        m_Sound.PlayOneShot(Resources.Load("Sound/" + name) as AudioClip);
    }

    /// <summary>
    /// Each coin in a row sounds a step higher, up to pitch 2, until ResetCoinsPitch.
    /// </summary>
    public void PlayCoins(string name)
    {
        m_Coins.pitch = Mathf.Min(m_Coins.pitch + 0.05f, 2);
        m_Coins.PlayOneShot(Resources.Load("Sound/" + name) as AudioClip);
    }

    public void ResetCoinsPitch()
    {
        m_Coins.pitch = 1;
    }

    public void SetMusicValue(float value)
    {
        m_Music.volume = value;
    }

    public void SetSoundValue(float value)
    {
        m_Sound.volume = value;
        m_Coins.volume = value;
    }

    public float GetBpmTime()
    {
        return 60 / m_Bpm;
    }

    void Update()
    {
        if (!m_Music.isPlaying)
        {
            return;
        }
        m_BeatTime += Time.deltaTime;
        if (m_BeatTime >= GetBpmTime() * 2)
        {
            m_BeatTime -= GetBpmTime() * 2;
            foreach (ModelObject model in FindObjectsOfType<ModelObject>())
            {
                model.UpdateSample();
            }
        }
    }
}
