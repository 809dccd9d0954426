/*
 * Fills this object's transform with the prefab of one item chosen for an item type, where the
 * type id comes from ItemTypeId or, when that is empty, from the GameObject's name. Load picks
 * either the type's active item or its default item, and LoadByItem clears the old children,
 * instantiates the new prefab under the transform and records the loaded item. When the item has
 * lower items, each one is passed on to the first loader in the scene whose type id matches, so
 * one choice can cascade through several loaders. IsLoaded with NotLoadWhenLoaded lets a repeated
 * Load skip work.
 */
using UnityEngine;
using System.Collections.Generic;
using DAL;

public class ActivedItemPrefabLoader : MonoBehaviour {
	/// <summary>
	/// When left empty, this is set to the GameObject's name by the first GetItemTypeId call and
	/// kept from then on.
	/// </summary>
	public string ItemTypeId = string.Empty;
	
	public bool LoadDefaultWhenNoActived = true;
	public bool LoadDefaultAlways = false;
	public bool NotLoadWhenLoaded = true;//用户编辑的，无语义标记，作为一种配置便于用户可在scene中立即看到装修效果	
	
	public string LoadedItemId
	{
		get { return m_LoadedItemId; }
	}
	private string m_LoadedItemId;
	private DALPetItem m_loadedItemObj;
	public DALPetItem LoadedItem{
		get{return m_loadedItemObj;}
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Start()
	{
		Load();		
	}
	
	public void Load()
	{
		// Called for its side effect of filling ItemTypeId before anything reads it.
		this.GetItemTypeId();
		if( this.IsLoaded && this.NotLoadWhenLoaded )
		{
			return;
		}
		if(this.LoadDefaultAlways)
		{
			this.LoadDefault();
		}else
		{
			this.LoadActived();
		}
	}
	
	/// <summary>
	/// Only the id is cleared, so IsLoaded turns false and the next Load runs again; the loaded
	/// item object and the instantiated children stay in place.
	/// </summary>
	public void Unload()
	{
		m_LoadedItemId = null;
	}
	
	public string GetItemTypeId()
	{
		if(string.IsNullOrEmpty(this.ItemTypeId))
		{
			ItemTypeId = this.name;
		}
		return ItemTypeId;
	}
	
	public void LoadActived()
	{
		string itemTypeId = this.GetItemTypeId();
		DALItemType itemTypeObj = DALItemType.GetObjById(itemTypeId);
		if(null == itemTypeObj)
		{
			GLConsole.Log("ActivedItemPrefabLoader:LoadAcitved:Not Found Item Type Id : "+itemTypeId +" @scene:"+UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			return;
		}
		
		// The first item in the type's list that reports itself active wins; null when none does.
		DALPetItem itemObj = ActivedItemPrefabLoader.GetActivedItemByItemType(itemTypeObj);
		
		if(null!=itemObj)
		{
			this.LoadByItem(itemObj);				
		}else
		{			
			if(this.LoadDefaultWhenNoActived)
			{
				this.LoadDefault();
			}
		}
	}
		
	public void LoadDefault()
	{
		string itemTypeId = this.GetItemTypeId();
		DALItemType itemTypeObj = DALItemType.GetObjById(itemTypeId);
		if(null == itemTypeObj)
		{
			GLConsole.Log("ActivedItemPrefabLoader:LoadDefault:Not Found Item Type Id : "+itemTypeId +" @scene:"+UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			return;
		}
		
		DALPetItem itemObj = ActivedItemPrefabLoader.GetDefaultItemByItemType(itemTypeObj);
		
		if(null == itemObj)
		{
			GLConsole.Log("ActivedItemPrefabLoader:LoadDefault:Not Found Default Item, Item Type Id : "+itemTypeId +" @scene:"+UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			return;
		}
		
		this.LoadByItem(itemObj);
	}
	
	public virtual void LoadByItem(DALPetItem itemObj)
	{
		// Object.Destroy takes effect at the end of the frame, so the old children still exist for
		// the rest of this frame next to the new instance.
		ActivedItemPrefabLoader.TransformDestroyAllChildrenObject(this.transform);
		if(itemObj != null)
		{
			ActivedItemPrefabLoader.LoadAndHangItemPrefabResourceToTransform(itemObj,this.transform);
			
			List<DALPetItem> lowers = itemObj.GetLowerItemList();
			if(lowers.Count>0){
				// The scene-wide search runs only when lower items exist. Each lower item goes to
				// the first loader whose type id equals the item's type id, and lower items with
				// no matching loader are skipped. Because the call goes through the virtual
				// LoadByItem, a material loader among them swaps a material instead of hanging a
				// prefab, and its own lower items cascade further.
				ActivedItemPrefabLoader[] loaders = FindObjectsOfType(typeof(ActivedItemPrefabLoader)) as ActivedItemPrefabLoader[];
				foreach(DALPetItem lowerItemObj in itemObj.GetLowerItemList())
				{
					foreach(ActivedItemPrefabLoader itemPrefabLoader in loaders)
					{
						if( itemPrefabLoader.GetItemTypeId() == lowerItemObj.GetItemType().ItemTypeId)
						{
							itemPrefabLoader.LoadByItem( lowerItemObj );
							break;
						}
					}
				}
			}
		}
		
		// Reached with null too, so LoadByItem(null) clears the children and leaves the loader
		// marked as not loaded.
		this.SetLoadedItem(itemObj);
	}
	
	public bool IsLoaded
	{
		get { return !string.IsNullOrEmpty( m_LoadedItemId ); }
	}
	
	protected void SetLoadedItem(DALPetItem itemObj)
	{
		m_loadedItemObj = itemObj;
		if(itemObj != null)
		{
			m_LoadedItemId = itemObj.ItemId;
		}
		else
		{
			m_LoadedItemId = null;
		}
	}
	
	public void Test_LoadByItemId(string itemid){
		DALPetItem itemObj = DALPetItem.GetObjById(itemid);
		this.LoadByItem(itemObj);
		if(itemObj!=null)
		{
			print("resourceId : "+itemObj.GetResourceId());
		}else
		{
			Debug.LogError("Not Found Item Id : "+itemid);
		}
		print("LoadedResourcesCount : "+ResourceMgr.LoadedResourcesCount());
	}
	
	public void Test_LoadByResourceId(string resourceid){
		if(this.GetType()!=typeof(ActivedItemMaterialLoader))
		{
			Debug.LogWarning("type error : "+this.GetType());
		}
		ActivedItemPrefabLoader.TransformDestroyAllChildrenObject(this.transform);
		GameObject resObj = ResourceMgr.GetResourceById(resourceid);
		if(resObj!=null)
		{
			ActivedItemPrefabLoader.InstGameObjectToTransform(resObj,this.transform);
		}else
		{
			Debug.LogError("Not Found Resource : "+resourceid);;
		}
		print("LoadedResourcesCount : "+ResourceMgr.LoadedResourcesCount());
	}

	#region static methods
	public static DALPetItem GetActivedItemByItemType(DALItemType itemTypeObj){
		List<DALPetItem> list = itemTypeObj.GetItemList();
		foreach(DALPetItem item in list)
		{
			if(item.IsActive())
			{
				return item;
			}
		}
		return null;
	}
	
	public static DALPetItem GetDefaultItemByItemType(DALItemType itemTypeObj){
		List<DALPetItem> list = itemTypeObj.GetItemList();
		//默认是第一项
		if(list.Count>0)
		{
			return list[0];
		}
		return null;
	}	
	
	public static void LoadAndHangItemPrefabResourceToTransform(DALPetItem itemObj, Transform trans)
	{
		// Items without a resource id, or whose resource is not a GameObject, leave the transform
		// empty after the earlier clear.
		if(string.IsNullOrEmpty(itemObj.GetResourceId())){
			return;
		}
		GameObject resObj = itemObj.GetResourceObj() as GameObject;
		if(resObj==null)
		{
			return;
		}		
		InstGameObjectToTransform(resObj, trans);
	}
	
	public static void InstGameObjectToTransform(GameObject ago, Transform trans)
	{
		GameObject go = GameObject.Instantiate(ago);
		Vector3 pos = go.transform.localPosition;
		Quaternion rota = go.transform.localRotation;
		Vector3 sca = go.transform.localScale;
		// Setting the parent keeps the world pose, which changes the local values; reapplying the
		// prefab's saved local position, rotation and scale makes them offsets relative to trans
		// instead.
		go.transform.parent = trans;
		go.transform.localPosition = pos;
		go.transform.localRotation = rota;
		go.transform.localScale = sca;
	}
	
	public static void TransformDestroyAllChildrenObject(Transform trans)
	{
		foreach(Transform childtrans in trans)
		{
			Object.Destroy(childtrans.gameObject);
		}
	}
	#endregion
}
