/*
 * Hat-scroll menu whose buttons publish a hat-scroll event. The label shows the name of the
 * texture at the current hat index.
 */
using UnityEngine;
using TMPro;

public class CosmeticsMenu : MonoBehaviour
{
    [SerializeField]
    private AssetLoader assets;
    [SerializeField]
    private EventManager events;
    [SerializeField]
    private TMP_Text nameText;

    private void OnEnable()
    {
        SetNameText();
    }

    public void ScrollHat(bool forward) {
        events.PublishHatScrolled(forward);
        SetNameText();
    }

    private void SetNameText()
    {
        var hatName = assets.GetTexture(AssetLoader.TextureTypes.Hat, events.currentHat).name;
        // Drops the first three characters, so a name like "xx_Crown" shows "Crown". Names shorter
        // than three characters make Substring throw.
        hatName = hatName.Substring(3);
        nameText.text = hatName;
    }
}
