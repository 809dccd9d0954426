/*
 * Switches a room's light object on and off and, unless the link is turned off, keeps the pet's
 * sleep state in step: lights off puts an awake pet to sleep and lights on wakes a sleeping one.
 * The animation controller found in the scene plays the matching transition.
 */
using UnityEngine;



using DAL;

[RequireComponent(typeof(Collider))]
public class LightHotSpot : MonoBehaviour {
    public GameObject Lights;
	
	public bool _IsLightOn;
	
	public bool _IsSleepAssociate = true;
	
	void Start(){
		// Only when no light object is assigned is the root "/Lights" looked up and matched to the
		// pet's sleep state; an assigned one keeps its Inspector value of _IsLightOn.
		if(Lights ==null)
		{
			Lights = GameObject.Find("/Lights");
			if(_IsSleepAssociate)
			{		
				_IsLightOn = !DALPetInfo.IsSleeping();
				
				Lights.SetActive(_IsLightOn);
			}
			_IsLightOn  = Lights.activeSelf;
		}
	}
	void Click()
	{
		ToggleLights();
	}
	
	public void ToggleLights(){
		_IsLightOn = !_IsLightOn;
		Lights.SetActive(_IsLightOn);
		
		if(_IsSleepAssociate)
		{
			if (_IsLightOn && DALPetInfo.IsSleeping()) {
				this.ToAwake();
			}else  if (!_IsLightOn && !DALPetInfo.IsSleeping()) {
				this.ToSleep();
			}
		}
		print(this.name+":LightHotSpot LightsOn:"+_IsLightOn+", Sleep:"+DALPetInfo.IsSleeping());
	}
	
	public void ToSleep()
	{
		// When the sleep status is almost full the pet stays awake, even though the lights have
		// already gone off.
		if (DAL.DALPetStatus.GetStatusObj_Sleep().IsAlmostFull())
		{
			return;
		}
		
		if (!DAL.DALPetInfo.IsSleeping()) {
            DAL.DALPetInfo.SetSleeping(true);
        }
		
		GameObject.FindObjectOfType<GLAniController>().ToSleep();
		
	}
	
	public void ToAwake()
	{
	    if (!DAL.DALPetInfo.IsSleeping())
		   return;	

        DAL.DALPetInfo.SetSleeping(false);
		GameObject.FindObjectOfType<GLAniController>().ToAwake();
	}
}
