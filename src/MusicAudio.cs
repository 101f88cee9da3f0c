/*
 * Asset holding the music sound events for morning, midday, night and a new day. Each method plays
 * its event in 2D, or does nothing when that field is null.
 */
using UnityEngine;
using Sonity;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/MusicAudio")]
public class MusicAudio : ScriptableObject
{
    public SoundEvent morningAudio;
    public SoundEvent middayAudio;
    public SoundEvent nightAudio;
    public SoundEvent newDayAudio;

   public void PlayMorningMusic()
    {
        morningAudio?.Play2D();
    }

    public void PlayMiddayMusic()
    {
        middayAudio?.Play2D();
    }

    public void PlayNightMusic()
    {
        nightAudio?.Play2D();
    }

    public void PlayNewDayMusic()
    {
        newDayAudio?.Play2D();
    }
}
