using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class UnlockLevel : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
    }
		
}
