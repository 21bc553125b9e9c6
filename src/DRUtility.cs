using System;
using DRConstant;
using UnityEngine;

/// <summary>
/// Object creation and asset loading for the scripts.
/// </summary>
public static class DRUtility
{
	/// <summary>A copy of the prefab under the parent.</summary>
	public static GameObject Instantiate(GameObject prefab, Transform parent)
	{
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		obj.transform.parent = parent;
		return obj;
	}

	/// <summary>Loads the item's texture into the UITexture.</summary>
	public static void AsyncLoadAssetBundle(DetailedAssetBundleType type, DRData.DRDataShopItem item, UITexture texture, Action<Texture> callback, bool flag)
	{
		AsyncLoadAssetBundle(type, item.TexturePath, texture, callback, flag);
	}

	/// <summary>Loads the asset at the path into the UITexture; here a blank placeholder named after the path.</summary>
	public static void AsyncLoadAssetBundle(DetailedAssetBundleType type, string path, UITexture texture, Action<Texture> callback, bool flag)
	{
		texture.mainTexture = new Texture { name = path };
		if (callback != null)
		{
			callback(texture.mainTexture);
		}
	}

	public static void JALMEVIOAsyncLoadAssetBundle(DetailedAssetBundleType type, string path, UITexture texture, Action<Texture> callback, bool flag)
	{
		AsyncLoadAssetBundle(type, path, texture, callback, flag);
	}
}
