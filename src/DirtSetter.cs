/*
 * Fades a dirt overlay material on this renderer according to a pet status value. Update reads the
 * status once every RefreshDuration seconds and SetDirt writes the overlay's alpha. Start finds
 * the overlay by name prefix or appends it, and SetDirtHide stops the updates and clears it.
 */
using UnityEngine;
using DAL;

public class DirtSetter : MonoBehaviour {
	public string StatusId = "S_clean";
	public float RefreshDuration = 1f;
	public string MaterialName = "dirtface";

	public float StatusNormalizedValue = 1f;
	public float StatusStartNV=0.5f;

	public int MaterialIndex;
	public float NextRefreshTime;
	bool is_dirt = true;

	DALPetStatus status;

	// Use this for initialization
	void Start () {
		status = DALPetStatus.GetObjById (StatusId);

		MaterialIndex = GetComponent<Renderer> ().materials.Length;
		for (int m=0;m<GetComponent<Renderer> ().materials.Length;++m) {
			if (GetComponent<Renderer> ().materials [m].name.StartsWith (MaterialName)) {
				MaterialIndex = m;
				break;
			}
		}
		// No material matched, so MaterialIndex equals the old length and the overlay is appended
		// in a new last slot.
		if (MaterialIndex >= GetComponent<Renderer> ().materials.Length) {
			Material[] M = new Material[MaterialIndex+1];
			for(int m=0;m<GetComponent<Renderer> ().materials.Length;++m) {
				M[m] = GetComponent<Renderer> ().materials[m];
			}
			M [MaterialIndex] = DAL.ResourceMgr.GetMaterialById(MaterialName);
			GetComponent<Renderer>().materials = M;
		}
	}

	void Update () {
		if (!is_dirt) {
			return;
		}
		if (Time.time < NextRefreshTime) {
			return;
		}
		NextRefreshTime = Time.time + RefreshDuration;
		StatusNormalizedValue = status.GetNormalizedValue ();
		SetDirt ();
	}

	void SetDirt() {
		Material m = GetComponent<Renderer> ().materials [MaterialIndex];
		// Above the threshold the overlay is transparent. At or below it, the object named
		// face-001 fades in, so a value of 0.3 gives alpha 0.7; any other object shows the overlay
		// fully.
		if (StatusNormalizedValue > StatusStartNV) {
			m.SetColor ("_Color", new Color (1f, 1f, 1f, 0f));
			return;
		}
		if (gameObject.name == "face-001") {
			m.SetColor ("_Color", new Color (1f, 1f, 1f, 1f - StatusNormalizedValue));
		} else {
			m.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		}
	}

	public void SetDirtHide() {
		is_dirt = false;
		GetComponent<Renderer> ().materials [MaterialIndex].color = Color.clear;
	}
}
