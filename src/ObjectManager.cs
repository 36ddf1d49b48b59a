/*
 * Keeps reusable pools of game objects for sprite effects, tiles, map borders, named bundle
 * effects and sprite dummies, created under a holder transform when the first instance wakes. Each
 * pool pairs a free list with an active list: a Get call takes the first free item, resets its
 * scale and rotation and moves it to the active list, or instantiates a new one from the prefab
 * when the free list is empty. Return calls move items back and re-parent them to the holder.
 * ReturnUnknownThings routes by object name, and CollectEverything returns all active items at
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using Utilities;

using System.Linq;
public class  ObjectManager : MonoBehaviour {
	/// <summary>
	/// Free sprite effects; the matching active list holds the ones handed out.
	/// </summary>
	public List<SpriteEffectController> SpriteEffectList;
	public List<SpriteEffectController> SpriteEffectActiveList;	

	public List<GameObject> BundleEffectList;
	public List<GameObject> BundleEffectActiveList;

	public List<tk2dSprite> MapBorderList;
	public List<tk2dSprite> MapBorderActiveList;

	public List<Tile> TilePoolList;
	public List<Tile> TileActiveList;

	public GameObject animEffectPrefab;
	public GameObject mapBorderPrefab;
	public GameObject tilePrefab;

	public GameObject[] bundleEffectPrefabs;

	public List<int> bundleEffectPreloadCount;

	/// <summary>
	/// Sprite dummies have a free list only, so handed-out dummies are not tracked and
	/// CollectEverything does not recall them.
	/// </summary>
	public List<tk2dBaseSprite> spriteDummyList;
	public GameObject spriteDummyPrefab;
	public int spriteDummyCount;
	
	public Transform Holder;

	public static ObjectManager Instance;

	/// <summary>
	/// The first instance becomes the singleton, fills its pools and survives scene loads. Any
	/// later copy destroys itself immediately, so the pools are built once.
	/// </summary>
	void Awake(){
		if(Instance == null)
		{
			Instance = this;
			InitPool();
			DontDestroyOnLoad(gameObject);
		}
		else
			DestroyImmediate(gameObject);
	}

	public void InitPool()
	{
        // Fixed sizes: 20 sprite effects, 100 tiles and 100 borders. Bundle effects and dummies
        // take their counts from the inspector fields.
        PreCreateSpriteEffect(20);

        PreCreateTile(100);
        PreCreateMapBorder(100);
        PreCreateBundleEffect();
		PreCreateSpriteDummy();
	}

	void PreCreateSpriteEffect(int count)
	{
		for(int i = 0; i < count; i++)
		{
			GameObject gObj = GameObject.Instantiate(animEffectPrefab) as GameObject;
			gObj.name = animEffectPrefab.name;
			SpriteEffectController seController = gObj.GetComponent<SpriteEffectController>();
			SpriteEffectList.Add(seController);
            gObj.transform.SetParent(Holder, false);
            gObj.transform.localPosition = Vector3.zero;
		}
	}

	void PreCreateTile(int count)
	{
		for(int i = 0; i < count; i++)
		{
			GameObject gObj = GameObject.Instantiate(tilePrefab) as GameObject;
			gObj.name = tilePrefab.name;
            Tile tile = gObj.GetComponent<Tile>();
            TilePoolList.Add(tile);
            gObj.transform.SetParent(Holder, false);
            gObj.transform.localPosition = Vector3.zero;
        }
	}

	void PreCreateMapBorder(int count)
	{
		for(int i = 0; i < count; i++)
		{
			GameObject gObj = GameObject.Instantiate(mapBorderPrefab) as GameObject;
			gObj.name = mapBorderPrefab.name;
            tk2dSprite sprite = gObj.GetComponent<tk2dSprite>();
            MapBorderList.Add(sprite);
            gObj.transform.SetParent(Holder, false);
            gObj.transform.localPosition = Vector3.zero;
        }
	}

	void PreCreateBundleEffect()
	{
		// Preload counts are matched to prefabs by index, and prefabs beyond the count list get
		// none preloaded, e.g. 5 prefabs with 3 counts preload only the first three.
		for(int i = 0; i < bundleEffectPrefabs.GetLength(0); i++)
		{
			if(i >= bundleEffectPreloadCount.Count)
				break;

			int preloadNum = bundleEffectPreloadCount[i];
			for(int j = 0; j < preloadNum; j++)
			{
				GameObject gObj = GameObject.Instantiate(bundleEffectPrefabs[i]) as GameObject;
				// Naming the clone after its prefab replaces the "(Clone)" suffix Unity adds, and
				// this name is what GetBundleEffect matches and ReturnUnknownThings routes on.
				gObj.name = bundleEffectPrefabs[i].name;
				gObj.transform.localScale = new Vector3(1,1,1);
				gObj.transform.eulerAngles = Vector3.zero;
				// Preloaded bundle effects start inactive; the other pooled kinds keep the active
				// state their prefab has.
				gObj.SetActive(false);
				BundleEffectList.Add(gObj);
                gObj.transform.SetParent(Holder, false);
                gObj.transform.localPosition = Vector3.zero;

			}
		}
	}

	void PreCreateSpriteDummy()
	{
		for(int i = 0; i < spriteDummyCount; i++)
		{
			GameObject gObj = GameObject.Instantiate(spriteDummyPrefab) as GameObject;
			gObj.name = spriteDummyPrefab.name;
			tk2dBaseSprite spr = gObj.GetComponent<tk2dBaseSprite>();
			spriteDummyList.Add(spr);
            gObj.transform.SetParent(Holder, false);
            gObj.transform.localPosition = Vector3.zero;
		}
	}

	public SpriteEffectController GetSpriteEffect()
	{
		// Takes from the front of the free list. When it is empty, a new instance is made and
		// tracked as active, but it is not parented to the holder or reset.
		if(SpriteEffectList.Count > 0)
		{
			SpriteEffectController sedata = SpriteEffectList[0];
            sedata.transform.localScale = Vector3.one;
            sedata.transform.eulerAngles = Vector3.zero;

            SpriteEffectList.Remove(sedata);
			sedata.gameObject.SetActive(true);
			SpriteEffectActiveList.Add(sedata);

			return sedata;
		}
		
		GameObject gObj = GameObject.Instantiate(animEffectPrefab) as GameObject;
		gObj.name = animEffectPrefab.name;
		SpriteEffectController seController = gObj.GetComponent<SpriteEffectController>();
		SpriteEffectActiveList.Add(seController);

		return seController;	
	}

	public Tile GetTile()
	{
		if(TilePoolList.Count > 0)
		{
			Tile tile = TilePoolList[0];
            TilePoolList.Remove(tile);

            tile.transform.localScale = new Vector3(1, 1, 1);
            tile.transform.eulerAngles = Vector3.zero;

            // A pooled tile gets its enhancement sprite turned 90 degrees about Z and its
            // properties reset; a freshly instantiated tile gets neither.
            tile.enhancementRender.transform.localEulerAngles = new Vector3(0, 0, 90);
            tile.ResetProperties();
            TileActiveList.Add(tile);

			return tile;
		}
		
		GameObject gObj = GameObject.Instantiate(tilePrefab) as GameObject;
		gObj.name = tilePrefab.name;
		Tile newTile = gObj.GetComponent<Tile>();
		TileActiveList.Add(newTile);

		return newTile;	
	}

	public tk2dSprite GetMapBorder()
	{
		if(MapBorderList.Count > 0)
		{
			tk2dSprite sprite = MapBorderList[0];
			MapBorderList.Remove(sprite);
            
            sprite.transform.localScale = new Vector3(1, 1, 1);
            sprite.transform.eulerAngles = Vector3.zero;
			MapBorderActiveList.Add(sprite);

			return sprite;
		}
		
		GameObject gObj = GameObject.Instantiate(mapBorderPrefab) as GameObject;
		gObj.name = mapBorderPrefab.name;
		tk2dSprite newBorder = gObj.GetComponent<tk2dSprite>();
		MapBorderActiveList.Add(newBorder);

		return newBorder;	
	}

	public GameObject GetBundleEffect(string name, bool active = true)
	{
		// The first pooled effect whose name matches exactly is reused, and active decides whether
		// it is switched on.
		for(int i = 0; i < BundleEffectList.Count; i++)
		{
			if(BundleEffectList[i].name == name)
			{
				GameObject gObj = BundleEffectList[i];
				BundleEffectList.Remove(gObj);
                gObj.transform.localScale = new Vector3(1, 1, 1);
                gObj.transform.eulerAngles = Vector3.zero;

				gObj.SetActive(active);
				BundleEffectActiveList.Add(gObj);

				return gObj;
			}
		}
		// couldnt find any from the list
		for(int i = 0; i < bundleEffectPrefabs.GetLength(0); i++)
		{
			// Otherwise a new clone of the matching prefab is made. A name that matches no prefab
			// returns null, so callers that use the result directly must pass an existing name.
			if(bundleEffectPrefabs[i].name == name)
			{
				GameObject gObj = GameObject.Instantiate(bundleEffectPrefabs[i]) as GameObject;
				gObj.name = bundleEffectPrefabs[i].name;
				gObj.transform.localScale = new Vector3(1,1,1);
				gObj.transform.eulerAngles = Vector3.zero;

				gObj.SetActive(active);
				BundleEffectActiveList.Add(gObj);
                return gObj;
			}
		}
		return null;
	}

    public tk2dBaseSprite GetSpriteDummy()
	{
		if(spriteDummyList.Count > 0)
		{
			tk2dBaseSprite dummy = spriteDummyList[0];
			spriteDummyList.Remove(dummy);
            dummy.transform.localScale = new Vector3(1, 1, 1);
            dummy.transform.eulerAngles = Vector3.zero;
			// Reused dummies are tinted white; new ones keep the prefab's colour.
			dummy.color = Color.white;
			
			return dummy;
		}
		
		GameObject gObj = GameObject.Instantiate(spriteDummyPrefab) as GameObject;
		gObj.name = spriteDummyPrefab.name;
		tk2dBaseSprite newDummy = gObj.GetComponent<tk2dBaseSprite>();

		return newDummy;	
	}

	public void ReturnSpriteDummyToPool(tk2dBaseSprite sDummy)
	{
		// Re-parents the dummy to the holder and resets its tint to white, the same tint
		// GetSpriteDummy sets.
		spriteDummyList.Add(sDummy);
        sDummy.transform.SetParent(Holder, false);
        sDummy.transform.localPosition = Vector3.zero;
		sDummy.color = Color.white;
	}
	
	public void ReturnMapBorderToPool(tk2dSprite mBorder)
	{
		MapBorderList.Add(mBorder);
		MapBorderActiveList.Remove(mBorder);
        mBorder.transform.SetParent(Holder, false);
        mBorder.transform.localPosition = Vector3.zero;
	}
	
	public void ReturnSpriteEffectToPool(SpriteEffectController obj)
	{
		SpriteEffectList.Add(obj);
		SpriteEffectActiveList.Remove(obj);

		obj.ResetOriginalStatus();
        obj.transform.SetParent(Holder, false);
        obj.transform.localPosition = Vector3.zero;
	}

	public void ReturnTileToPool(Tile tile)
	{
		TilePoolList.Add(tile);
		TileActiveList.Remove(tile);
        // The tile drops its grid reference and returns its effect before it goes back under the
        // holder.
        tile.grid = null;

        if (tile.tileEffect != null)
        {
            ReturnUnknownThings(tile.tileEffect.gameObject);
            tile.tileEffect = null;
        }

        // Unlike the other returns, this SetParent keeps the world position, but localPosition is
        // zeroed straight after.
        tile.transform.SetParent(Holder);
		tile.transform.localPosition = Vector3.zero;
	}
	
	public void ReturnBundleEffect(GameObject obj)
	{
        BundleEffectList.Add(obj);
		BundleEffectActiveList.Remove(obj);
        // Returned effects are deactivated, which matches the inactive state of preloaded ones.
        obj.SetActive(false);
        obj.transform.SetParent(Holder);
		obj.transform.localPosition = Vector3.zero;
	}

	public void ReturnUnknownThings(GameObject obj)
	{
		// Routing goes by object name, so it depends on the prefab names copied at creation.
		// Anything that matches none of the three prefab names is treated as a bundle effect.
		if(obj.name == animEffectPrefab.name)
			ReturnSpriteEffectToPool(obj.GetComponent<SpriteEffectController>());
		else if(obj.name == mapBorderPrefab.name)
			ReturnMapBorderToPool(obj.GetComponent<tk2dSprite>());
		else if(obj.name == tilePrefab.name)
			ReturnTileToPool(obj.GetComponent<Tile>());
		else{
			ReturnBundleEffect(obj);
		}
	}

	/// <summary>
	/// Does nothing if no instance exists. Each loop takes index 0 until the active list is empty,
	/// and relies on each return removing the item from that list.
	/// </summary>
	public static void CollectEverything()
	{
		if(Instance != null)
		{
			while(Instance.TileActiveList.Count > 0)
			{
				Tile t = Instance.TileActiveList[0];
                // Clearing the effect reference first makes ReturnTileToPool skip it; an effect
                // still in an active list is recalled by the later loops.
                t.tileEffect = null;
                // The grid is told to drop the tile before the tile forgets its grid.
                if (t.grid != null)
                    t.grid.SetTile(null);
				Instance.ReturnTileToPool(t);
			}

			while(Instance.SpriteEffectActiveList.Count > 0)
			{
				SpriteEffectController sEC = Instance.SpriteEffectActiveList[0];
				Instance.ReturnSpriteEffectToPool(sEC);
			}

			while(Instance.BundleEffectActiveList.Count > 0)
			{
				GameObject bEffect = Instance.BundleEffectActiveList[0];
				Instance.ReturnBundleEffect(bEffect);
			}
			
			while(Instance.MapBorderActiveList.Count > 0)
			{
				tk2dSprite mBorder = Instance.MapBorderActiveList[0];
				Instance.ReturnMapBorderToPool(mBorder);
			}
		}
	}
}
