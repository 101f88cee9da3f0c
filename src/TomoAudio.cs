/*
 * Asset holding the Tomo's spawn, walk and death sound events. Each method plays its event in 2D
 * and skips a null field.
 */
using UnityEngine;
using Sonity;

[CreateAssetMenu(menuName = "ScriptableObjects/Audio/TomoAudio")]
public class TomoAudio : ScriptableObject
{
    public SoundEvent tomoSpawnAudio;
    public SoundEvent tomoWalkAudio;
    public SoundEvent tomoDeathAudio;

    public void SpawnAudio()
    {
        tomoSpawnAudio?.Play2D();
    }

    public void WalkAudio()
    {
        tomoWalkAudio?.Play2D();
    }

    public void DeathAudio()
    {
        tomoDeathAudio?.Play2D();
    }
}
