/*
 * Test harness for item and scene resource loading, drawn with immediate-mode GUI. Start loads the
 * DAL data, and Update runs LoadAll whenever ReStart is ticked. LoadAll gathers every
 * ActivedItemPrefabLoader, sorts them by item type id and starts those not yet loaded. OnGUI draws
 * one row per loader, with buttons to step through items of its type and to turn the loaded item
 * on or off. It also draws a row that switches which child of ScenesFbxHolder is shown and lists
 * that scene's furniture loaders. Changing an item unloads every loader and reloads the others
 * before the new item loads.
 */
using UnityEngine;
using System.Collections.Generic;
using DAL;
using UnityEngine.UI;

public class Test_ResourceMgr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DALPetExp.Load();
        DALEvent.TestData();
    }

    public int LoadedResourcesCount;
    public ActivedItemPrefabLoader[] Loaders;
    public GLIptController iptCtl;
    public bool ReStart = true;
    // Update is called once per frame
    void Update()
    {
        // Copied each frame so the inspector shows the current count of loaded resources.
        LoadedResourcesCount = ResourceMgr.LoadedResourcesCount();
        if (ReStart)
        {
            // Cleared before LoadAll so it runs once each time the flag is ticked. The flag starts
            // true, so the first frame loads everything.
            ReStart = false;
            LoadAll();
        }
    }

    void OnGUI()
    {
        if (ShowClothUI)
        {
            foreach (var loader in Loaders)
            {
                GUIChangeItem(loader);
            }
        }
        if (ShowSceneUI)
        {
            ChangeSceneUI();
        }
    }

    public void LoadAll()
    {
        Loaders = FindObjectsOfType<ActivedItemPrefabLoader>();
        //按类型排序;
        for (int i = 0; i < Loaders.Length; i++)
        {
            // Bubble sort: the inner loop walks from the end down to i+1, swapping neighbours so
            // the smallest remaining type id ends at i. Equal ids keep their order.
            for (int j = Loaders.Length - 1; j > i; j--)
            {
                if (Loaders[j].GetItemTypeId().CompareTo(Loaders[j - 1].GetItemTypeId()) < 0)
                {
                    ActivedItemPrefabLoader temp = Loaders[j];
                    Loaders[j] = Loaders[j - 1];
                    Loaders[j - 1] = temp;
                }
            }
        }

        foreach (var loader in Loaders)
        {
            if (!loader.IsLoaded)
            {
                // Loaders that are already loaded are skipped, so running LoadAll again does not
                // start them a second time.
                loader.Start();
            }
        }
    }

    public bool ShowClothUI = true;
    public bool ShowSceneUI = true;
    public string currentSceneName = string.Empty;
    void ChangeSceneUI()
    {
        // On the first GUI pass the first scene is chosen. If that throws, for example because
        // ScenesFbxHolder is missing or has no children, the name becomes notFound so the attempt
        // is not repeated every frame.
        if (currentSceneName == string.Empty)
        {
            try
            {
                ChangeScene(0);
            }
            catch (System.Exception)
            {
                currentSceneName = "notFound";
            }
        }
        GUILayout.BeginHorizontal();
        GUILayout.Label("场景资源测试：");
        if (GUILayout.Button("<"))
        {
            ChangeScene(-1);
        }
        GUILayout.Label(currentSceneName);
        if (GUILayout.Button(">"))
        {
            ChangeScene(+1);
        }
        GUILayout.EndHorizontal();

        foreach (var loader in FurnitureLoaders)
        {
            GUIChangeItem(loader);
        }
    }

    void ChangeScene(int dir)
    {
        Transform parent = GameObject.Find("/ScenesFbxHolder").transform;
        int count = parent.childCount;
        int currentIndex = 0;
        foreach (Transform child in parent)
        {
            if (child.name == currentSceneName)
            {
                child.gameObject.SetActive(false);
                break;
            }
            currentIndex++;
        }
        // If no child matches, currentIndex ends equal to count. Adding count keeps the sum
        // non-negative when dir is -1. With 3 children and the first shown, dir -1 gives (0 - 1 +
        // 3) % 3 = 2, the last child; an unmatched name with dir 0 gives 0.
        currentIndex = (currentIndex + dir + count) % count;
        var sceneRoot = parent.GetChild(currentIndex);

        currentSceneName = sceneRoot.name;
        sceneRoot.gameObject.SetActive(true);
        // The furniture rows in the scene UI follow the scene that is now shown.
        FurnitureLoaders = sceneRoot.GetComponentsInChildren<ActivedItemPrefabLoader>();
    }

    public ActivedItemPrefabLoader[] FurnitureLoaders = new ActivedItemPrefabLoader[0];
    void GUIChangeItem(ActivedItemPrefabLoader loader)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(loader.GetItemTypeId());

        if (GUILayout.Button("<"))
        {
            ChangeItem(loader, -1);
        }
        // Shows the loaded item id, followed by its resource id and ItemAboutSID when an item is
        // loaded.
        GUILayout.Label(loader.LoadedItemId + (loader.LoadedItem != null ? " " + loader.LoadedItem.GetResourceId() + " " + loader.LoadedItem.ItemAboutSID : string.Empty));
        if (GUILayout.Button(">"))
        {
            ChangeItem(loader, +1);
        }

        if (loader.LoadedItem != null && loader.LoadedItem.IsActive())
        {
            if (GUILayout.Button("Off"))
            {
                // Turns the item off in the data layer, then reloads active items for every loader
                // of another type before reloading this one.
                DALPetItem.GetObjById(loader.LoadedItemId).UnActive();
                //加载失活的衣服. 保留"衣服"数据;
                foreach (var load in Loaders)
                {
                    if (loader.GetItemTypeId() != load.GetItemTypeId())
                    {
                        load.LoadActived();
                    }
                }
                loader.LoadActived();
            }
        }
        else
        {
            if (GUILayout.Button("On"))
            {
                // Only the data changes here; no loader is reloaded.
                DALPetItem.GetObjById(loader.LoadedItemId).Active();
            }
        }

        GUILayout.EndHorizontal();
    }
    /// <summary>
    /// 变换(衣服)物体;
    /// </summary>
    /// <param name="dir">变换方向,正的向前. 负的向后</param>
    public void ChangeItem(ActivedItemPrefabLoader loader, int dir = 1)
    {
        //当前类型实体;
        DALItemType itemType = DALItemType.GetObjById(loader.GetItemTypeId());
        if (itemType == null)
        {
            return;
        }
        //此实体父类下的的所有子级;
        List<DALPetItem> items = itemType.GetItemList();
        if (items.Count == 0)
        {
            return;
        }

        //当前子集的Index值
        int currentIndex = 0;
        // If no item matches the loaded id, the loop leaves currentIndex equal to items.Count, and
        // that value is passed to FindNextIndex.
        for (currentIndex = 0; currentIndex < items.Count; currentIndex++)
        {
            if (items[currentIndex].ItemId == loader.LoadedItemId)
            {
                break;
            }
        }

        if (loader.ItemTypeId == "T_top" || loader.ItemTypeId == "T_pants")
        {
            // Choosing a top or pants item first activates the first dress item in the data.
            DALItemType.GetObjById("T_dress").GetItemList()[0].Active();
        }
        //release resources
        foreach (var load in Loaders)
        {
            // Every loader is unloaded, then every loader of another type is reloaded, and this
            // loader loads the next item last.
            load.Unload();
        }
        //load resources
        foreach (var load in Loaders)
        {
            if (loader.GetItemTypeId() != load.GetItemTypeId())
            {
                load.Load();
            }
        }

        //加载衣服
        var nextIndex = DALPetItem.FindNextIndex(items, currentIndex, dir, false);
        loader.LoadByItem(items[nextIndex]);
    }
}
