/*
 * Plays the Tomo's spawn, walk, death and poof sound events on request, and skips any event that
 * is null. Appearing and disappearing both spawn the same particle prefab at this object's
 * position.
 */
using UnityEngine;
using Sonity;

public class AnimationAudio : MonoBehaviour
{
    public SoundEvent tomoSpawnAudio;
    public SoundEvent tomoWalkAudio;
    public SoundEvent tomoDeathAudio;

    public SoundEvent tomoPoofAudio;
    public SoundEvent tomoPoofSpawnAudio;

    [SerializeField] GameObject deathPS;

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

    void Start() {
        // Runs the appear effect once on Start, so each new instance shows its particles and spawn
        // poof.
        TomoAppear();
    }

    public void TomoAppear() {
        Instantiate(deathPS, transform.position, Quaternion.identity);

        tomoPoofSpawnAudio?.Play2D();
    }

    public void TomoDisappear() {
        Instantiate(deathPS, transform.position, Quaternion.identity);

        tomoPoofAudio?.Play2D();
    }
}
