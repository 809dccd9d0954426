/*
 * Keeps one persistent instance that, every tenth frame, takes finished upgrades from
 * ItemUpgradeController, activates each item whose type has a loader in the current scene and
 * refreshes those loaders. Ids without such a loader stay in FinshedUpgradeItems and are retried
 * on later checks, for example after a scene change regathers the loaders. The upgrade particle
 * effect plays at most once per cooldown counted in seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UpgradingMessage : MonoBehaviour {
	private static bool s_m_inited = false;
    private static UpgradingMessage s_m_singleton = null;
    private static UpgradingMessage singleton
    {
        get
        {
            if(s_m_singleton == null)
            {
                s_m_singleton = GameObject.FindObjectOfType<UpgradingMessage>();
                // Init reads singleton again, which now returns this cached instance, so the call
                // does not recurse further.
                s_m_singleton.Init();
            }

            return s_m_singleton;
        }
    }

    void Init()
    {
        // No scene's loaders are gathered yet, so the first Update gathers this scene's.
        SceneName = null;
        if(singleton != this)
        {
            // A second instance removes only this component, leaving its GameObject in place.
            GameObject.Destroy(this);
            return;
        }

        if(s_m_inited)
            return;

        s_m_inited = true;
        GameObject.DontDestroyOnLoad(gameObject);
    }
	private string SceneName;
	private ParticleSystem  UpgradeEffect;
	private float NowTime;
	private float StartTime;
	private bool EffectCanShow=true;
	private List<ActivedItemPrefabLoader>Loaders=new List<ActivedItemPrefabLoader>();
	private int EffectShowFre=50;


	/// <summary>
	/// Called about once a second from Update; after an effect the count restarts at 10, so the
	/// next effect is allowed on the 11th call. The first count starts at 50, but EffectCanShow
	/// starts true.
	/// </summary>
	void EffectCanShowCountDown(){
		if (EffectShowFre>0) {
			EffectShowFre--;
		}
		else {
			EffectShowFre=10;
			EffectCanShow=true;
		}
	}
	public static List<string> FinshedUpgradeItems= new List<string>();
	public void ItemUpgradeFinshed(string itemID){
		// Removing the id first keeps the retry loop in Update from handling it again.
		FinshedUpgradeItems.Remove(itemID);
		if (EffectCanShow) {
			GameObject effectObject = GameObject.Find ("shengjitexiao");
			UpgradeEffect = effectObject != null ? effectObject.GetComponent<ParticleSystem> () : null;
			if(UpgradeEffect!=null)
				
			{
				print (UpgradeEffect);
				UpgradeEffect.Play ();
				UpgradeEffect.GetComponent<AudioSource>().Play();
			}
			print (itemID + "Upgrade");
			EffectCanShow = false;
			EffectShowFre = 10;
		
		}
		DAL.DALPetItem.GetObjById (itemID).Active ();
		print (itemID + "active");
		ChangeFurnitureEffect.IsChanged = true;
		if (GameObject.FindObjectOfType<UIController_ChangeFurnitureScene>() != null) {
			GameObject.FindObjectOfType<UIController_ChangeFurnitureScene>().ChangeItemOfCurrentLoader(0);
		}
		for (int i=0; i<Loaders.Count; i++) {
			Loaders[i].LoadActived();
		}

	}

	void Start () {
		Init ();
	}
	
	// Update is called once per frame

	void Update () {
		NowTime= Time.time;
		if (NowTime - StartTime >= 1 && EffectShowFre >= 0) {
			EffectCanShowCountDown ();
			StartTime = NowTime;
		}
		if (SceneName != SceneManager.GetActiveScene().name) {
			SceneName=SceneManager.GetActiveScene().name;
			Loaders.Clear ();
			var RunTimeLoaders = GameObject.FindObjectsOfType<ActivedItemPrefabLoader>();
			foreach(var runtimeloader in RunTimeLoaders)
			{
				Loaders.Add(runtimeloader);
			}
		}
		if (Time.frameCount % 10 == 0)
		{
			if (ItemUpgradeController.IsAnyItemUpgradeComplete())
			{
				List<string>IdList=ItemUpgradeController.ExtractUpgradedItemIdList() ;

					foreach (var Id in IdList)
				{
					FinshedUpgradeItems.Add(Id);
					for (int i=0; i<Loaders.Count; i++) {
				// An id is handled here only when some loader in this scene has its item type;
				// ItemUpgradeFinshed then removes it from the list just filled.
				if (DAL.DALPetItem.GetObjById (Id).ItemTypeId == Loaders [i].ItemTypeId) {
					ItemUpgradeFinshed(Id);
							break;
				}
			}
	    }
			}
			for (int i=0; i<FinshedUpgradeItems.Count; i++) {
				foreach(var loader in Loaders)
					
				{
					if (DAL.DALPetItem.GetObjById (FinshedUpgradeItems [i]).ItemTypeId == loader.ItemTypeId) {
						ItemUpgradeFinshed (FinshedUpgradeItems [i]);
						break;
					}
			}
			}
			}
	}
    }
