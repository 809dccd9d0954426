/*
 * Shows the pet's sleep state in a scene with Z particle effects. Start fills in missing
 * references and, if the pet is asleep, plays the bedroom effect or, outside the bedroom, moves
 * the character far away and plays the other effect. Update polls DALPetInfo.IsSleeping every 50th
 * frame and starts or stops the effects when the state changes. Waking outside the bedroom puts
 * the character at the origin after two seconds.
 */
using UnityEngine;
using System.Collections;

public class SleepSceneModifier : MonoBehaviour {

	public GameObject Charerater;

	public bool IsBedRoomScene;

    public ParticleSystem ZZForSleepScene;
	public ParticleSystem ZZForOtherScene;

	public bool IsSleeping;

	// Use this for initialization
	void Start () {
        if (Charerater == null)
        {
            // Throws if no GLAniController is in the scene, since the result of FindObjectOfType
            // is used without a check.
            Charerater = Object.FindObjectOfType<GLAniController>().gameObject;
        }

        if (ZZForSleepScene == null)
        {
            ZZForSleepScene = transform.Find("ZZForSleepScene").GetComponent<ParticleSystem>();
        }
		
		if (ZZForOtherScene == null)
        {
            ZZForOtherScene = transform.Find("ZZForOtherScene").GetComponent<ParticleSystem>();
        }
     
		IsSleeping = DAL.DALPetInfo.IsSleeping();
		if(IsSleeping){
			if(!IsBedRoomScene){
				print("is sleeping , hide " + Charerater);
				// Outside the bedroom, a sleeping pet is hidden by moving it far from view rather
				// than by disabling it.
				Charerater.transform.position = new Vector3(200, -5, 200);
				ZZForOtherScene.Play();
			}else{
				ZZForSleepScene.Play();
			}
		}
	}

    void Update()
    {
		// At 60 frames per second, this gives a check a little more than once per second.
		if (Time.frameCount % 50 != 0)
        {
            return;
        }

		// Nothing is done unless the sleep state differs from the last one seen.
		if(IsSleeping == DAL.DALPetInfo.IsSleeping()){
			return;
		}
		
		IsSleeping = DAL.DALPetInfo.IsSleeping();
		if(IsBedRoomScene){
			if(IsSleeping){
				ZZForSleepScene.Play();
			}else{
				ZZForSleepScene.Stop();
				ZZForSleepScene.Clear();
				ZZForOtherScene.Stop();
				ZZForOtherScene.Clear();
			}
		}else{
			if(IsSleeping){
				ZZForOtherScene.Play();
			}else{
				ZZForOtherScene.Stop();
				ZZForOtherScene.Clear();
				
				StartCoroutine(WakeUpInOtherScene());
				ZZForSleepScene.Stop();
				ZZForSleepScene.Clear();
			}
		}
	}

	/// <summary>
	/// Waits 2 seconds before returning the character. It goes to the world origin, not to the
	/// position it had before it was moved away.
	/// </summary>
	IEnumerator WakeUpInOtherScene(){
		yield return new WaitForSeconds(2f);
		Charerater.transform.position = new Vector3(0, 0, 0);
		yield return null;
	}
}
