/*
 * Asset that plays its outdoor ambiance loop as a 2D sound, and skips playback when the field is
 * null.
 */
using UnityEngine;
using Sonity;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/AmbianceAudio")]
public class AmbianceAudio : ScriptableObject
{
    public SoundEvent ambLoopOutside;

   public void PlayOutsideAmbiance()
    {
        ambLoopOutside?.Play2D();
    }
}
