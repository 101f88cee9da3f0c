/*
 * Shows the selected hat as a sprite built from the asset loader's hat texture, and saves the
 * choice. Awake restores the saved index and builds the sprite. While enabled, the component
 * listens for hat scrolls, and each one moves the index by one, destroys the previous sprite and
 * builds a new one.
 */
using UnityEngine;

public class HatManager : MonoBehaviour
{
    [SerializeField]
    private EventManager events;
    [SerializeField]
    private AssetLoader assets;
    [SerializeField]
    private SpriteRenderer renderer;

    private int currentHatIndex;

    private void Awake()
    {
        FileSerializer.ReadSettings(events);
        currentHatIndex = events.currentHat;
        SetHat();
    }

    private void OnEnable()
    {
        events.OnHatScrolled += ScrollHat;
    }

    private void OnDisable()
    {
        events.OnHatScrolled -= ScrollHat;
    }

    private void ScrollHat(bool value)
    {
        // The index is not wrapped here; it goes unchanged to GetTexture.
        currentHatIndex += value ? 1 : -1;

        // The sprite SetHat made for the previous hat goes before the next one is made.
        Destroy(renderer.sprite);
        SetHat();
    }

    private void SetHat()
    {
        var newTexture = assets.GetTexture(AssetLoader.TextureTypes.Hat, currentHatIndex);
        // Pivot (0.5, 0) anchors the sprite at the bottom centre of the texture.
        renderer.sprite = Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), new Vector2(0.5f, 0f));
        events.currentHat = currentHatIndex;
        FileSerializer.SerializeSettings(events);
    }
}
