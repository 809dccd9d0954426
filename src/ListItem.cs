using UnityEngine;

public class ListItem : MonoBehaviour
{
    public UI2DSprite icon;
    public UILabel appLabel;
    public GameObject installbutton;

    /// <summary>
    /// Set by MoreApp.initList right after the item is created, before Start runs, so initItem sees
    /// the final values.
    /// </summary>
    [HideInInspector]
    public Sprite iconSprite;
    [HideInInspector]
    public string appname;
    [HideInInspector]
    public string packagename;
	void Start()
	{
		// Plain assignment replaces any click handler already on the button instead of adding
		// another one.
		UIEventListener.Get(installbutton).onClick = installButtonClick;

		initItem();

	}

    //初始化，icon，app名字
	public void initItem()
	{
		// Shows whatever was assigned; if called before the fields are set, the sprite and label
		// are cleared to null.
		icon.sprite2D = iconSprite;
		appLabel.text = appname;
	}

    //点击安装按钮触发，打开market并显示该app
    public void installButtonClick(GameObject button)
	{
	    Debug.Log("package name:"+packagename);
        Analytics.MonoSingleton<Analytics.Flurry>.Instance.LogEvent("MoreApp", new System.Collections.Generic.Dictionary<string, string>() {
	        { "Packagename", packagename}
	    });
        openMarket(packagename);
	}
    // 利用android native方法打开market
    public void openMarket(string package)
    {
        using AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        using AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + package);

        using AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        using AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);

        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // The intent is launched from Unity's current activity; the Java references are released
        // when the method ends.
        currentActivity.Call("startActivity", intentObject);
    }

}
