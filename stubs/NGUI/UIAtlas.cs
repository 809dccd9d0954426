// Stand-in for NGUI's UIAtlas / UISpriteData: the list of sprite names an atlas holds (a blank atlas holds none).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData {
	public string name;
	public UISpriteData(string name) { this.name = name; }
}

public class UIAtlas : MonoBehaviour {
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}
