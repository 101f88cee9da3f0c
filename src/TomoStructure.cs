/*
 * Holds one Tomo's stats and the authored layout the generator fills in: body part anchors with
 * their material slots, and the colour palettes it picks from. The Tomo plays a spawn animation on
 * wake; on the death event it plays a kill animation and is then destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct BodyPart
{
    public AssetLoader.ModelTypes type;
    public List<Transform> transforms;

    [NonReorderable]
    public List<BodyMaterial> bodyMaterials;
}

[Serializable]
public struct BodyMaterial
{
    public AssetLoader.TextureTypes type;

    [Range(0f, 1f)]
    public float gradientPosition;
    
    /// <summary>
    /// None marks a colour-only material; any other type takes a texture.
    /// </summary>
    public bool hasTextures { get { return type != AssetLoader.TextureTypes.None; } }
}

[Serializable]
public struct BackgroundColors
{
    public string paletteName;
    public Color colorOne;
    public Color colorTwo;
}

public class TomoStructure : MonoBehaviour
{
    public TomoStats stats;

    [Header("Bodyparts")]
    [SerializeField, NonReorderable] public List<BodyPart> bodyParts;

    [Header("Colors")]
    [SerializeField] public List<Color> bodyColors;
    [SerializeField] public List<Color> highLightColors;

    [Header("Events")]
    [SerializeField] private EventManager events = null;

    private Animator animator = null;

    private void Awake()
    {
        events.OnTomoDeath += Kill;

        animator = GetComponent<Animator>();

        animator.SetTrigger("Spawn");
    }

    public void Kill()
    {
        events.OnTomoDeath -= Kill;

        // The two-second delay leaves time for the Kill animation to play.
        Destroy(gameObject, 2f);
        animator.SetTrigger("Kill");
    }

    private void OnDestroy()
    {
        events.OnTomoDeath -= Kill;
    }
}
