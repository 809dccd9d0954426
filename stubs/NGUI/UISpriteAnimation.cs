// Stand-in for NGUI's UISpriteAnimation: cycles the UISprite on its object through the atlas sprites whose names start
// with namePrefix (sorted by name), framesPerSecond frames per second of simulated time.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour {
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	bool mActive = true;
	int mIndex;
	float mDelta;

	public void Pause() { mActive = false; }

	void Update() {
		List<string> names = Frames();
		if (!mActive || names.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate && mActive) {
			mDelta -= rate;
			if (++mIndex < names.Count) continue;
			// The last frame stays when not looping.
			if (loop) mIndex = 0;
			else { mIndex = names.Count - 1; mActive = false; }
		}
		Show(names);
	}

	List<string> Frames() {
		List<string> names = new List<string>();
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null || sprite.atlas == null) return names;
		foreach (UISpriteData data in sprite.atlas.spriteList)
			if (data != null && data.name != null && (string.IsNullOrEmpty(namePrefix) || data.name.StartsWith(namePrefix))) names.Add(data.name);
		names.Sort(string.CompareOrdinal);
		return names;
	}

	void Show(List<string> names) {
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && mIndex < names.Count) sprite.spriteName = names[mIndex];
	}
}
