/*
 * Public helpers that switch a GameObject's own active flag on or off, or turn it on only when it
 * is off.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	
	public void SetEnableOrDisable(GameObject UIObject){
		
		UIObject.SetActive(!UIObject.activeSelf);
	}

    public void SetEnable(GameObject UIObject)
    {
        if (!UIObject.activeSelf)
        {
            UIObject.SetActive(true);
        }
        
    }

	// Use this for initialization
	void Start () {
	
	}
	
}
