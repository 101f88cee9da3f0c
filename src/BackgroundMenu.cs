/*
 * Menu label for the background palette. Scroll buttons publish a scroll event, and the label then
 * shows the palette name at the EventManager's current background index.
 */
using UnityEngine;
using TMPro;

public class BackgroundMenu : MonoBehaviour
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

    public void ScrollBackground(bool forward)
    {
        events.PublishBackroundColorScrolled(forward);
        SetNameText();
    }

    private void SetNameText()
    {
        nameText.text = assets.GetBackgroundColor(events.currentBackground).paletteName;
    }
}
