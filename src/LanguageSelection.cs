using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a full-featured language selection menu.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	bool mStarted = false;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
	}

	void Start ()
	{
        mStarted = true;
		Refresh();
 
        // Choosing an entry sets the global language to the picked value.
        EventDelegate.Add(mList.onChange, () => {
            Localization.language = UIPopupList.current.value;
        });

        

    }

    void OnEnable ()
	{
		// Skipped before Start, so the first fill happens only once, in Start.
		if (mStarted) Refresh();
	}

	/// <summary>
	/// Localize the popup list.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();

            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
            {
                
                mList.items.Add(Localization.knownLanguages[i]);
            }
            // Rebuilding the list clears the selection, so the current language is selected again
            // afterwards.
            mList.value = Localization.language;
            
		} 


	}

	void OnLocalize ()
	{
        Refresh();
	}
}
