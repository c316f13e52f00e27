using UnityEngine;

/// <summary>
/// Music and sound effects, on two audio sources. A component on the GameManager object, like
/// AdManager.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    private AudioSource m_BGMSource;
    private AudioSource m_EffectSource;

    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    private void Awake()
    {
        m_BGMSource = gameObject.AddComponent<AudioSource>();
        m_BGMSource.loop = true;
        m_EffectSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBGM(SoundName name)
    {
        m_BGMSource.clip = Resources.Load<AudioClip>("Sound/" + name);
        m_BGMSource.Play();
    }

    public void PlayEffect(SoundName name)
    {
        m_EffectSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
    }

    /// <summary>
    /// 0 mutes the music and the effects, 1 restores them.
    /// </summary>
    public void SetSoundScale(float scale)
    {
        m_BGMSource.volume = scale;
        m_EffectSource.volume = scale;
    }
}
