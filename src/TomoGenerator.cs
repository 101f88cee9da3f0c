/*
 * Spawns one Tomo at a time, from random stats or from stats read back from a save, and builds its
 * body from part models with tinted or textured materials. Spawn, save, load and death events each
 * call one handler here, and Start tries to restore the "current" save. CreateTomo sets the shared
 * currentTomo that stat rolling, saving and part building then read. Every new Tomo is saved as
 * "current" right away, and a death deletes that file.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Everything that defines one Tomo and goes through a save: four traits, three colours, and the
/// indices of its models and face textures.
/// </summary>
public struct TomoStats
{
    /// <summary>
    /// A loaded save with this set makes LoadTomo roll a random Tomo instead; freshly rolled stats
    /// leave it false.
    /// </summary>
    public bool unassigned;

    /// <summary>
    /// GenerateStats rolls each trait with the int Random.Range(1, 100), so values run from 1 to
    /// 99.
    /// </summary>
    public int speed;
    public int attention;
    public int intelligence;
    public int friendliness;

    public Color topColor;
    public Color bottomColor;
    public Color highlightColor;

    public int headIndex;
    public int bodyIndex;
    public int handsIndex;
    public int feetIndex;

    public int eyesIndex;
    public int mouthIndex;
    public int flowerIndex;
}

public class TomoGenerator : MonoBehaviour
{
    [Header("Visual")]
    [SerializeField] private float startRotation = -45f;

    [Header("Setup")]
    [SerializeField] private TomoStructure structurePrefab = null;

    [Header("Loading")]
    [SerializeField] private AssetLoader assetLoader = null;

    [Header("Events")]
    [SerializeField] private EventManager events = null;

    private TomoStructure currentTomo = null;

    #region 'Public'

    /// <summary>
    /// True only while no Tomo exists; once a Tomo object is destroyed, Unity's null check makes
    /// this true again.
    /// </summary>
    private bool shouldGenerate { get { return !currentTomo; } }
    private void Awake()
    {
        events.OnTomoSpawned += GenerateRandomTomo;
        events.OnTomoSaved += SaveTomo;
        events.OnTomoLoaded += LoadTomo;
        events.OnTomoDeath += DeleteCurrentTomo;
    }
    private void OnDestroy()
    {
        events.OnTomoSpawned -= GenerateRandomTomo;
        events.OnTomoSaved -= SaveTomo;
        events.OnTomoLoaded -= LoadTomo;
        events.OnTomoDeath -= DeleteCurrentTomo;
    }
    /// <summary>
    /// Restores the last saved Tomo if current.tomo exists; otherwise nothing spawns until the
    /// spawn event.
    /// </summary>
    private void Start()
    {
        LoadTomo("current");
    }
    private void Update()
    {

    }

    // Events:
    public void GenerateRandomTomo()
    {
        // CreateTomo must run first, because GenerateStats reads colour lists from the new Tomo.
        if (!CreateTomo()) { return; }
        GenerateTomo(GenerateStats());
    }
    public void SaveTomo(string value)
    {
        // With no Tomo alive there is nothing to write, and the save file is left as it was.
        if (shouldGenerate) { return; }
        FileSerializer.SerializeData(value, currentTomo.stats);
    }
    public void LoadTomo(string value)
    {
        if (!System.IO.File.Exists(FileSerializer.GetPath + "/" + value + ".tomo")) { return; }

        TomoStats incomingStats = FileSerializer.ReadData(value);

        // Loading rebuilds through GenerateTomo, which saves the stats again as current.
        if (!incomingStats.unassigned) { GenerateTomoFromStats(incomingStats); return; }
        GenerateRandomTomo();
    }

    // Tomo generation: 
    public void GenerateTomoFromStats(TomoStats stats)
    {
        if (!CreateTomo()) { return; }
        GenerateTomo(stats);
    }
    private bool CreateTomo()
    {
        if (!shouldGenerate) { return false; }

        // The Tomo is spawned under this object to take its position and rotation, turned by
        // startRotation around the up axis (for example -45 degrees), then unparented so it stays
        // put in world space.
        currentTomo = Instantiate(structurePrefab.gameObject, transform).GetComponent<TomoStructure>();

        currentTomo.transform.Rotate(Vector3.up * startRotation);
        currentTomo.transform.parent = null;

        return true;
    }
    private TomoStats GenerateStats()
    {
        // Colour picks use the int overload, so Random.Range(0, Count) yields a valid index; each
        // colour list needs at least one entry.
        return new TomoStats
        {
            speed = UnityEngine.Random.Range(1, 100),
            attention = UnityEngine.Random.Range(1, 100),
            intelligence = UnityEngine.Random.Range(1, 100),
            friendliness = UnityEngine.Random.Range(1, 100),

            topColor = currentTomo.bodyColors[Random.Range(0, currentTomo.bodyColors.Count)],
            bottomColor = currentTomo.bodyColors[Random.Range(0, currentTomo.bodyColors.Count)],
            highlightColor = currentTomo.highLightColors[Random.Range(0, currentTomo.highLightColors.Count)],

            headIndex = assetLoader.GetRandomModelIndex(AssetLoader.ModelTypes.Head),
            bodyIndex = assetLoader.GetRandomModelIndex(AssetLoader.ModelTypes.Body),
            handsIndex = assetLoader.GetRandomModelIndex(AssetLoader.ModelTypes.Hands),
            feetIndex = assetLoader.GetRandomModelIndex(AssetLoader.ModelTypes.Feet),

            eyesIndex = assetLoader.GetRandomTextureIndex(AssetLoader.TextureTypes.Eyes),
            mouthIndex = assetLoader.GetRandomTextureIndex(AssetLoader.TextureTypes.Mouth),
            flowerIndex = assetLoader.GetRandomTextureIndex(AssetLoader.TextureTypes.Flower),
        };
    }
    private void GenerateTomo(TomoStats stats)
    {
        currentTomo.stats = stats;

        // Stats are set before publishing and saving, so listeners and the file see the new
        // values; the save goes through because currentTomo is already set.
        events.PublishOnStatsGenerated();
        SaveTomo("current");

        events.TomoAlive = true;

        GenerateParts(currentTomo);
    }
    private void ClearChildren(List<Transform> parents)
    {
        foreach (Transform parent in parents)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed while
                // this loop runs.
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }
    private void GenerateParts(TomoStructure tomo)
    {
        foreach (BodyPart part in tomo.bodyParts)
        {
            ClearChildren(part.transforms);

            switch (part.type)
            {
                case AssetLoader.ModelTypes.Head:
                    GenerateModel(tomo.stats.headIndex, part, tomo.stats);
                    break;
                case AssetLoader.ModelTypes.Body:
                    GenerateModel(tomo.stats.bodyIndex, part, tomo.stats);
                    break;
                case AssetLoader.ModelTypes.Hands:
                    GenerateModel(tomo.stats.handsIndex, part, tomo.stats);
                    break;
                case AssetLoader.ModelTypes.Feet:
                    GenerateModel(tomo.stats.feetIndex, part, tomo.stats);
                    break;
                default:
                    break;
            }
        }
    }
    private void GenerateModel(int index, BodyPart part, TomoStats stats)
    {
        GameObject model = assetLoader.GetModel(part.type, index);

        foreach (Transform trans in part.transforms)
        {
            // One model is made per anchor transform, so a part with two anchors, such as hands,
            // gets two models; a model without a MeshRenderer gets no texturing.
            MeshRenderer meshRenderer = Instantiate(model, trans).GetComponent<MeshRenderer>();

            if (!meshRenderer) { continue; }

            TextureModel(meshRenderer, part, stats);
        }
    }
    private void TextureModel(MeshRenderer model, BodyPart part, TomoStats stats)
    {
        foreach (BodyMaterial material in part.bodyMaterials)
        {
            // The first material whose name contains the type name, such as Eyes, is used; if none
            // matches, material 0 is used.
            int materialIndex = 0;

            for (int i = 0; i < model.materials.Length; i++)
            {
                if (!model.materials[i].name.Contains(material.type.ToString())) { continue; }

                materialIndex = i;
                break;
            }

            model.materials[materialIndex] = new Material(model.materials[materialIndex]);

            Material mat = model.materials[materialIndex];

            if (material.hasTextures)
            {
                switch (material.type)
                {
                    case AssetLoader.TextureTypes.Eyes:
                        TextureMaterial(stats.eyesIndex, material.type, mat);
                        break;
                    case AssetLoader.TextureTypes.Mouth:
                        TextureMaterial(stats.mouthIndex, material.type, mat);
                        break;
                    case AssetLoader.TextureTypes.Flower:
                        TextureMaterial(stats.flowerIndex, material.type, mat);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The colour comes from the top-to-bottom gradient: 0 gives topColor, 1 gives
                // bottomColor, and 0.5 gives an even mix.
                mat.color = Color.Lerp(stats.topColor, stats.bottomColor, material.gradientPosition);
                mat.SetColor("_HighlightColor", stats.highlightColor);
            }
        }
    }
    private void TextureMaterial(int index, AssetLoader.TextureTypes type, Material material)
    {
        material.mainTexture = assetLoader.GetTexture(type, index);
    }
    #endregion

    #region 'Assistive'
    /// <summary>
    /// Removing the save on death keeps the next Start from reloading this Tomo.
    /// </summary>
    private void DeleteCurrentTomo()
    {
        if (System.IO.File.Exists(FileSerializer.GetPath + "/current.tomo"))
        {
            System.IO.File.Delete(FileSerializer.GetPath + "/" + "current.tomo");
        }
    }
    #endregion
}
