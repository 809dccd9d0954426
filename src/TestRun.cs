/*
 * Clicking the Player-tagged object toggles a 20 fps UISpriteAnimation on RunnerSprite; turning it
 * off destroys that component and resets the sprite to the first entry of its atlas.
 */
using UnityEngine;

public class TestRun : MonoBehaviour
{
	bool isAnimation = false;
	GameObject sprite;
	void Start ()
	{
		GameObject cube = GameObject.FindGameObjectWithTag ("Player");
		UIEventListener.Get (cube).onClick = playClick;
		sprite = GameObject.Find ("RunnerSprite");
	}
	void playClick (GameObject button)
	{
		if (isAnimation) {
						isAnimation = false;
						Destroy (sprite.GetComponent<UISpriteAnimation> ());
						UISprite sp = sprite.GetComponent<UISprite> ();
						sp.spriteName = sp.atlas.spriteList [0].name;
				} else {
			Debug.Log("----11111");
						isAnimation = true;
			UISpriteAnimation ani =sprite.AddComponent<UISpriteAnimation>();
						ani.framesPerSecond = 20;
				}
	}
}
