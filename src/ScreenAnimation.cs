using UnityEngine;

public class ScreenAnimation : MonoBehaviour {
	public Texture[] _screene_texture;
	public MeshRenderer _meshrender;
	private float time_add = 0;
	private int tag1 = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		time_add += Time.deltaTime; 
		// Swaps the texture every two seconds and loops back to the first; an empty array throws
		// on first swap.
		if (time_add >=2) {
			time_add =0; 
			// Reading .material makes a per-renderer material instance rather than changing the
			// shared one.
			_meshrender.material.mainTexture = _screene_texture[tag1];
			tag1++; 
			if(tag1 >= _screene_texture.Length)
			{
				tag1 = 0;
			}
	   }
	}
}
