/*
 * Resolves configured Resources folder paths into cached lists of model prefabs, textures and
 * RoomAssets, and hands out random indices and the asset stored at a given index. Each public
 * getter builds a full path (root prefix plus category sub-path), calls a loader that runs
 * Resources.LoadAll and appends assets not already cached under that path, then reads from the
 * cache. A caller can store an index from a random-index method and later pass it back to fetch
 * the same asset. Texture, room and background-colour getters wrap out-of-range indices around the
 * list, while the model getter clamps them.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AssetLoader", menuName = ("Managers/AssetLoader"), order = 1)]
public class AssetLoader : ScriptableObject
{
	[Header("Root path")]
	[SerializeField] string rootPath;

	[Header("Models")]
	[SerializeField] string headPath;
	[SerializeField] string bodyPath;
	[SerializeField] string handsPath;
	[SerializeField] string feetPath;
	public enum ModelTypes
	{
		Head,
		Body,
		Hands,
		Feet
	}

	[Header("Textures")]
	[SerializeField] string eyesPath;
	[SerializeField] string mouthPath;
	[SerializeField] string flowerPath;
	[SerializeField] string hatPath;
	public enum TextureTypes
	{
		None,
		Eyes,
		Mouth,
		Flower,
		Hat
	}

	[Header("Environments")]
	[SerializeField] string environmentPath;

	[Header("Backgrounds")]
	[SerializeField, NonReorderable] List<BackgroundColors> colors;


	/// <summary>
	/// Caches keyed by full path, kept for the life of this asset instance; the loaders only ever
	/// add to these lists.
	/// </summary>
	Dictionary<string, List<GameObject>> models = new();
	Dictionary<string, List<Texture2D>> textures = new();
	Dictionary<string, List<RoomAsset>> rooms = new();


	// STRING GETTERS

	string GetPathFromTextureType(TextureTypes type)
	{
		// For TextureTypes.None the method returns "" directly, skipping the root prefix that
		// every other case gets.
		string path = "";

		switch(type)
		{
			case TextureTypes.Eyes:
				path = eyesPath;
				break;
			case TextureTypes.Mouth:
				path = mouthPath;
				break;
			case TextureTypes.Flower:
				path = flowerPath;
				break;
			case TextureTypes.Hat:
				path = hatPath;
				break;
			case TextureTypes.None:
				return "";
		}

		// The two fields are joined with no separator, so a rootPath of "Tomo/" with an eyesPath
		// of "Eyes" gives "Tomo/Eyes".
		return rootPath + path;
	}

	string GetPathFromModelType(ModelTypes type)
	{
		string path = "";

		switch (type)
		{
			case ModelTypes.Head:
				path = headPath;
				break;
			case ModelTypes.Body:
				path = bodyPath;
				break;
			case ModelTypes.Hands:
				path = handsPath;
				break;
			case ModelTypes.Feet:
				path = feetPath;
				break;
		}

		return rootPath + path;
	}


	// MODELS & TEXTURES GETTERS & INDEX GETTERS

	public int GetRandomModelIndex(ModelTypes type)
	{
		// The loader runs on every call, so LoadAll repeats each time; Contains in the loader
		// keeps this from adding duplicates.
		string path = GetPathFromModelType(type);

		// Generate models list from the path
		GetModelsFromPath(path);

		// Get a random model from the list
		models.TryGetValue(path, out List<GameObject> modelList);

		// The list is null when LoadAll found nothing, because a loader only creates a dictionary
		// entry once at least one asset has loaded.
		if (modelList != null)
			return Random.Range(0, modelList.Count);

		return 0;
	}

	public GameObject GetModel(ModelTypes type, int index)
	{
		string path = GetPathFromModelType(type);

		// Generate models list from the path
		GetModelsFromPath(path);

		models.TryGetValue(path, out List<GameObject> modelList);

		// Clamps instead of wrapping: with 5 models, index 7 gives the fifth model and -2 gives
		// the first; this expects at least one model under the path.
		return modelList[Mathf.Clamp(index, 0, modelList.Count - 1)];
	}


	public int GetRandomTextureIndex(TextureTypes type)
	{
		string path = GetPathFromTextureType(type);

		// Generate textures list from the path
		GetTexturesFromPath(path);

		// Get a random texture from the list
		textures.TryGetValue(path, out List<Texture2D> textureList);

		if (textureList != null)
			return Random.Range(0, textureList.Count);

		return 0;
	}

	public Texture2D GetTexture(TextureTypes type, int index)
	{
		string path = GetPathFromTextureType(type);

		// Generate textures list from the path
		GetTexturesFromPath(path);

		// Get a specific texture from the list
		textures.TryGetValue(path, out List<Texture2D> textureList);

		// Maps a negative index into range: with 5 textures, -7 % 5 is -2, so index becomes 3; -5
		// becomes 5, which the modulo below turns into 0.
		if (index < 0)
			index = textureList.Count + (index % textureList.Count);

		return textureList[index % textureList.Count];
	}


	// ROOM GETTERS & INDEX GETTERS

	public int GetRandomRoomIndex()
	{
		string path = environmentPath;

		// Generate rooms list from the path
		GetRoomsFromPath(path);

		// Get a random room from the list
		rooms.TryGetValue(path, out List<RoomAsset> roomList);

		if (roomList != null)
			return Random.Range(0, roomList.Count);

		return 0;
	}

	public RoomAsset GetRoom(int index)
	{
		string path = environmentPath;

		// Generate rooms list from the path
		GetRoomsFromPath(path);

		// Get a specific room from the list
		rooms.TryGetValue(path, out List<RoomAsset> roomList);

		// Same wrap as the texture getter: with 4 rooms, index -1 becomes 3 and index 9 becomes 1.
		if (index < 0)
			index = roomList.Count + (index % roomList.Count);

		return roomList[index % roomList.Count];
	}


	// BACKGROUND COLOR GETTER

	public BackgroundColors GetBackgroundColor(int index)
	{
		// Same wrap over the serialized colour list, e.g. 3 colours and index -4 gives -1, then 2.
		if (index < 0)
			index = colors.Count + (index % colors.Count);

		return colors[index % colors.Count];
	}


	// FUNCTIONS

	void GetModelsFromPath(string path)
	{
		// An entry for the path is created only when at least one asset is found; later calls only
		// append assets that are not yet in the list.
		GameObject[] loadedModels = Resources.LoadAll<GameObject>(path);

		for (int i = 0; i < loadedModels.Length; i++)
		{
			if (models.TryGetValue(path, out List<GameObject> modelList))
			{
				if (!modelList.Contains(loadedModels[i]))
					modelList.Add(loadedModels[i]);
			}
			else
			{
				models.Add(path, new List<GameObject> { loadedModels[i] });
			}
		}
	}

	void GetTexturesFromPath(string path)
	{
		Texture2D[] loadedTextures = Resources.LoadAll<Texture2D>(path);

		for (int i = 0; i < loadedTextures.Length; i++)
		{
			if (textures.TryGetValue(path, out List<Texture2D> textureList))
			{
				if (!textureList.Contains(loadedTextures[i]))
					textureList.Add(loadedTextures[i]);
			}
			else
			{
				textures.Add(path, new List<Texture2D> { loadedTextures[i] });
			}
		}
	}
	
	void GetRoomsFromPath(string path)
	{
		RoomAsset[] loadedRooms = Resources.LoadAll<RoomAsset>(path);

		for (int i = 0; i < loadedRooms.Length; i++)
		{
			if (rooms.TryGetValue(path, out List<RoomAsset> roomList))
			{
				if (!roomList.Contains(loadedRooms[i]))
					roomList.Add(loadedRooms[i]);
			}
			else
			{
				rooms.Add(path, new List<RoomAsset> { loadedRooms[i] });
			}
		}
	}
}
