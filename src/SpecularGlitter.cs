/*
 * Pulses a material's _Shininess between 0 and Multiplier as the absolute sine of Offset plus time
 * times Speed, updating every UpdateDuration seconds; the random Offset starts each instance at a
 * different phase.
 */
using UnityEngine;
using System.Collections;

public class SpecularGlitter : MonoBehaviour {

	public Material GlitterMaterial;
	public float Offset;
	public float Speed = 1f;
	public float Multiplier = 0.5f;

	public float UpdateDuration = 0.1f;


	IEnumerator Start () {
		Offset = Random.Range (0f, 1.57f);
		if (GlitterMaterial == null) {
			GlitterMaterial = GetComponent<Renderer> ().material;
		}

		while (true) {
			GlitterMaterial.SetFloat ("_Shininess", Mathf.Abs (Mathf.Sin (Offset + Time.time * Speed)) * Multiplier);
			yield return new WaitForSeconds(UpdateDuration);
		}
	}
}
