/*
 * Builds a sliding "more apps" panel from the sprites in a Resources folder. Each sprite's name
 * holds an app name and a package name separated by a comma. Start loads the sprites and adds one
 * ListItem per sprite under the grid, then lays the grid out. The show and close methods slide the
 * panel to y 0 or y -1400 over 0.5 s, hiding the ad banner while the panel is open and showing it
 * again on close.
 */
using System;
using System.Collections.Generic;
using Analytics;
using UnityEngine;

public class MoreApp : MonoBehaviour
{
    public static MoreApp instance;


    // 存放每个子item的图片的文件夹的路径 (Resources文件夹下)
    public string loadpath;
    // 子item模版
    public GameObject itemPrefab;
    // Grid 对象
    public UIGrid listview;

    // item的列表
    private List<ListItem> items = new List<ListItem>();

    private Sprite[] sprites;

    private char[] splitchar = new char[] {','};

    private Vector3 showPos = new Vector3(0, 0);
    private Vector3 closePos = new Vector3(0, -1400);

    public bool IsShow = false;


    void Awake()
    {
        // Each Awake overwrites this, so the panel that wakes last becomes the instance.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        IsShow = false;
        // The path is relative to a Resources folder; an empty or missing folder gives no items.
        sprites = Resources.LoadAll<Sprite>(loadpath);
        initList();
    }

    // "gamename,packagename" before first ",": gamename, after first ",": packagename
    void initList()
    {
        for(int i = 0; i < sprites.Length; ++i)
        {
            Sprite icon = sprites[i];
            GameObject item = NGUITools.AddChild(listview.gameObject, itemPrefab);
            string appinfo = icon.name;
            // "Candy,a.b" gives ["Candy", "a.b"]. A name with no comma gives one piece, and
            // info[1] throws. With more commas, only the text between the first and second comma
            // becomes the package.
            string[] info = appinfo.Split(splitchar);
            string appname = info[0];
            string packagename = info[1];
            ListItem itemscript = item.GetComponent<ListItem>();
            itemscript.iconSprite = icon;
            itemscript.appname = appname;
            itemscript.packagename = packagename;

            items.Add(itemscript);
        }
        // Called once, after every child is added, so the grid lays out the whole list.
        listview.Reposition();
    }

    public void showMoreAppPanel()
    {
        IsShow = true;
        if(AdsControl.instace)
        {
             AdsControl.instace.HideBanner();
        }
        TweenPosition.Begin(gameObject, 0.5f, showPos);
    }

    public void closeMoreAppPanel()
    {
        IsShow = false;
        if (AdsControl.instace)
        {
            AdsControl.instace.ShowBanner();
        }
        TweenPosition.Begin(gameObject, 0.5f, closePos);
    }
}
