/*
 * Keeps one ambiance sound event playing for the current room. It plays the room's ambiance on
 * Start, and swaps it on each room-loaded event from the shared EventManager.
 */
using Sonity;
using UnityEngine;

public class AmbianceRoom : MonoBehaviour
{
    public EventManager manager;
    public AssetLoader assets;

    SoundEvent current;

    void Start()
    {
        manager.OnRoomLoaded += ChangeAmbiance;
        current = assets.GetRoom(manager.currentRoom).ambiance;
        current.Play2D();
    }

    void OnDestroy()
    {
        manager.OnRoomLoaded -= ChangeAmbiance;
    }

    void ChangeAmbiance()
    {
        // The old loop is stopped first so it does not keep playing beside the new one.
        current.Stop2D();
        current = assets.GetRoom(manager.currentRoom).ambiance;
        current.Play2D();
    }
}
