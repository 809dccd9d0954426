/*
 * Compresses a sample buffer in place so it plays faster and higher.
 */
using UnityEngine;

public class GLSoundChanger : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	public static int ChangeVoice(float[] d,int frequency)
	{
		int i=0;
		for(i=0;i<d.Length*4/5;i++)
		{
			d[i]=d[i*5/4];
		}
		return i;
	}
}
