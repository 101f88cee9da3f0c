/*
 * Room-scroll menu whose buttons publish a room-scroll event. The label then shows the name of the
 * room at the EventManager's current index.
 */
using UnityEngine;
using TMPro;

public class EnvironmentMenu : MonoBehaviour
{
    [SerializeField]
    private EventManager events;
    [SerializeField]
    private AssetLoader assets;
    [SerializeField]
    private TMP_Text nameText;

    private void OnEnable()
    {
        SetNameText();
    }

    public void ScroolRoom(bool forward)
    {
        events.PublishOnRoomScrolled(forward);
        SetNameText();
    }

    private void SetNameText()
    {
        nameText.text = assets.GetRoom(events.currentRoom).roomName;
    }
}
