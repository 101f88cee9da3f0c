/*
 * Applies a room's wall and floor textures and its optional effect prefab, and records the room
 * index. Awake loads the saved settings into the EventManager. Start then loads that room and
 * listens for room scrolls. Each scroll steps the index, rebuilds the room and publishes a
 * room-loaded event. Every room change serializes the settings.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    [SerializeField]
    private AssetLoader assetLoader;
    [SerializeField]
    private EventManager events;

    [Header("Renderers")]
    [SerializeField]
    private MeshRenderer leftWall;
    [SerializeField]
    private MeshRenderer rightWall;
    [SerializeField]
    private MeshRenderer floor;

    private GameObject currentEffect;
    private int currentRoom;

    private void Awake()
    {
        FileSerializer.ReadSettings(events);
        currentRoom = events.currentRoom;
    }

    private void Start()
    {
        LoadRoom(currentRoom);
        events.OnRoomScrolled += ScrollRoom;
    }

    private void OnDestroy()
    {
        // The event manager outlives the scene, so a destroyed manager must not hear scrolls.
        events.OnRoomScrolled -= ScrollRoom;
    }

    private void ScrollRoom(bool forward)
    {
        if (forward)
            currentRoom++;
        else
            currentRoom--;

        // The index is not bounded here; it goes unchanged to GetRoom.
        LoadRoom(currentRoom);
        // Published after SetRoom has stored the new index, so listeners such as AmbianceRoom read
        // the updated currentRoom.
        events.PublishOnRoomLoaded();
    }

    private void LoadRoom(int index)
    {
        SetRoom(assetLoader.GetRoom(index), index);
    }

    private void SetRoom(RoomAsset room, int index)
    {
        // Only one effect instance is kept; the previous room's effect is destroyed before the new
        // one spawns.
        if (currentEffect)
        {
            Destroy(currentEffect);
        }
        leftWall.material.mainTexture = room.wallSprite.texture;
        rightWall.material.mainTexture = room.wallSprite.texture;
        floor.material.mainTexture = room.floorSprite.texture;
        
        if (room.roomEffect)
        {
            // Effects spawn at the world origin, whatever this object's position is.
            currentEffect = Instantiate(room.roomEffect, Vector3.zero, Quaternion.identity);
        }
        events.currentRoom = index;
        FileSerializer.SerializeSettings(events);
    }
}
