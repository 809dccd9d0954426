/*
 * Sets a label to the localized text for _MyKey, and selects the system language in the popup when
 * its name is one of the popup's items.
 */
using UnityEngine;

public class MyLocalization : MonoBehaviour {

		public string _MyKey;
		public UILabel _Mylable;
		public string _MyLanguage;
		public UIPopupList _MyPopList;
		
		// Use this for initialization
		void Start () {
	}

		public string GetKeyValue (string key) {
			return Localization.Get (key);
	
		}


		public void ChangedLabelText()
		{
			Debug.Log(GetKeyValue(_MyKey));
		Debug.Log(Application.systemLanguage.ToString());

		if (_MyPopList.items.Exists(s=> s!=null && s == Application.systemLanguage.ToString()))
		{
			_MyPopList.value = Application.systemLanguage.ToString();
		}

				if (GetKeyValue (_MyKey) != null) {
						_Mylable.text = GetKeyValue (_MyKey);
			
				} else {
						// A null lookup leaves a single space instead of the previous text.
						_Mylable.text = " ";
				}
	
		}
}
