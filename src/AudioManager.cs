/*
 * Singleton holder for the audio assets. The first instance survives scene loads, and any later
 * instance destroys its own game object.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public TomoAudio tomoAudio;
    public UiAudio uiAudio;
    public AmbianceAudio ambianceAudio;
    public MusicAudio musicAudio;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        } else {
            Instance = this;
        }

       // Detaching is needed because DontDestroyOnLoad only works on root objects.
       transform.parent = null;
       DontDestroyOnLoad(gameObject);
    }
}
