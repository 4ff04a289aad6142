using System.Collections.Generic;
using UnityEngine;

using System;

/// <summary>
/// Game object cache.
/// エフェクト、音楽等のプールを行うクラス。
/// </summary>
public class GameObjectCache : MonoBehaviour 
{
	// ------------------------------------------------------------------
	// Field

	private Dictionary<string, GameObject> m_Cache;

	// ------------------------------------------------------------------
	// MonoBehaviour function

	private void Awake()
	{
		// Created in Awake, so every other member throws if it is called before Awake.
		m_Cache = new Dictionary<string, GameObject>();
	}

	// ------------------------------------------------------------------
	// Public function

	/// <summary>
	/// 指定したキーにオブジェクトをキャッシュ登録する
	/// </summary>
	/// <param name="key">キーとなるID</param>
	/// <param name="obj">キャッシュ登録するオブジェクト</param>
	/// <exception cref="UnityException">Argumentの値が間違っているとき</exception>
	public void addCache(string key, GameObject obj)
	{
		// Null and empty keys are rejected because Dictionary throws on a null key.
		if (string.IsNullOrEmpty(key)) {
			throw new UnityException("Key is null or empty");
		}
		
		// Duplicates throw instead of replacing the entry, so an entry can only ever be added
		// once.
		if (containsKey(key)) {
			throw new UnityException("Already exist cache object : " + key);
		}

		// A null obj is stored as is. findObject then returns null for a key that does exist.
		m_Cache.Add(key, obj);
	}

	/// <summary>
	/// 指定したキーにオブジェクトをキャッシュ登録する
	/// </summary>
	/// <param name="key">キーとなるID</param>
	/// <param name="objectPath">オブジェクトのパス</param>
	/// <param name="loader">キャッシュ登録対象のオブジェクトがゲームオブジェクトの場合はnull。探してきてからキャッシュする</param>
	/// <returns>キャッシュ登録したオブジェクト</returns>
	/// <exception cref="UnityException">Argumentの値が間違っているとき</exception>
	public GameObject addCache(string key, string objectPath, Func<string, GameObject> loader)
	{
		if (string.IsNullOrEmpty(objectPath)) {
			throw new UnityException("Object path is null or empty");
		}

		if (loader == null) {
			throw new UnityException("Loader is null");
		}

		// The loader runs before the key is checked, so a bad or duplicate key throws after
		// loading, and the result is not cached.
		GameObject newObject = loader(objectPath);
		addCache(key, newObject);

		return newObject;
	}

	/// <summary>
	/// キーから、キャッシュされているオブジェクトを取得する
	/// </summary>
	/// <returns>キャッシュされているオブジェクト</returns>
	/// <param name="key">Key.</param>
	public GameObject findObject(string key)
	{
		// A missing key gives null rather than throwing.
		if (!containsKey(key)) {
			return null;
		}
		
		return m_Cache[key];
	}

	/// <summary>
	/// 指定したキーのオブジェクトをキャッシュしているか確認する
	/// </summary>
	/// <returns>キャッシュしているか</returns>
	/// <param name="key">キーとなるID</param>
	public bool containsKey(string key)
	{
		// A null key throws ArgumentNullException.
		return m_Cache.ContainsKey(key);
	}
	
	/// <summary>
	/// 指定したキーのオブジェクトを複製する
	/// </summary>
	/// <returns>複製したオブジェクト</returns>
	/// <param name="key">キーとなるID</param>
	public GameObject cloneObject(string key)
	{
		if (!containsKey(key)) {
			return null;
		}

		GameObject original = m_Cache[key];
		// Each call returns a new copy and the cached original is left unchanged.
		return Instantiate(original) as GameObject;
	}

	// base on Resources.Load
	public static GameObject loadFromResources(string objectPath)
	{
		// Gives null when the asset is missing or not a GameObject. Its signature fits the loader
		// parameter of addCache.
		return Resources.Load(objectPath) as GameObject;
	}
}
