/*
 * Data asset describing one room: floor and wall sprites, an effect prefab, a display name and an
 * ambiance sound.
 */
using UnityEngine;
using Sonity;

[CreateAssetMenu(fileName = "RoomAsset", menuName = "Assets/RoomAsset", order = -2)]
public class RoomAsset : ScriptableObject
{
    public Sprite floorSprite;
    public Sprite wallSprite;
    public GameObject roomEffect;
    public string roomName = "Room";
    public SoundEvent ambiance;
}
