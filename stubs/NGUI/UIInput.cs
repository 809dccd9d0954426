// Stand-in for NGUI's UIInput: the text typed into an input field (a host sets value).
using UnityEngine;

public class UIInput : MonoBehaviour {
	public string value = "";
}
