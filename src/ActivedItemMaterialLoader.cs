using UnityEngine;
using DAL;

public class ActivedItemMaterialLoader : ActivedItemPrefabLoader {
	public Material LoadedMaterial;
	public string LoadedResouceId = string.Empty;
	
	/// <summary>
	/// The index must fall inside the renderer's materials array, which needs at least three
	/// materials at the default of 2.
	/// </summary>
	public int MatIndex = 2;
	
	// Use this for initialization
	public new void Start () {
		base.Start();
	}
	
	public override void LoadByItem(DALPetItem itemObj)
	{
		if(itemObj!=null)
		{
			this.Load(itemObj.GetResourceId());
		}
		// A null item still clears the loaded state, while the current material is left in place.
		this.SetLoadedItem(itemObj);
	}
	
	private void Load(string resoureId)
	{
		// The material loaded before is let go before the new one is loaded.
		this.Free();
		LoadedResouceId = resoureId;
		LoadedMaterial = ResourceMgr.GetMaterialById(resoureId);
		// Renderer.materials returns a copy, so the array is edited and then assigned back for the
		// change to take effect.
		Material[] mats = this.GetComponent<Renderer>().materials;
		mats[this.MatIndex] = LoadedMaterial;
		this.GetComponent<Renderer>().materials = mats;		
	}
	
	private void Free()
	{
		ResourceMgr.FreeMaterialById(this.LoadedResouceId);
	}
}
