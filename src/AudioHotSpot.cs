/*
 * Plays a random clip from a list of audio ids when triggered, unless the microphone controller is
 * recording or playing back. A static dictionary keyed by GameObject name holds the spot currently
 * playing under each name: starting a new one stops the previous holder, and the entry is dropped
 * when playback ends or the object is disabled. IsAnyHotSpotPlaying reports whether any entry
 * remains.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class AudioHotSpot : MonoBehaviour {
	public string[] AudioNames;
	public bool Immidiate;
	public GLMicController _micctl;
	
	AudioSource audioSource;
	void Start(){
		audioSource = this.GetComponent<AudioSource>();
		// Sets the rolloff start to the same distance as its end.
		audioSource.minDistance = audioSource.maxDistance ;
		_micctl = GameObject.FindObjectOfType<GLMicController>();
	}
	
	bool isplaying = false;
	void Update(){
		if(this.audioSource.isPlaying)
		{
			return;
		}
		if(isplaying){
			isplaying = false;
			// isplaying makes this removal run once, on the first frame after a clip this spot
			// started has stopped.
			s_m_dict.Remove(this.name);
		}
	}
	void OnDisable(){
		isplaying = false;
		s_m_dict.Remove(this.name);
	}
	
	void Click(){
		this.Play();
	}
	
	public void Play(){
		if(_micctl != null){
			if(_micctl._Status == GLMicController.StatusEnum.RECORD || _micctl._Status == GLMicController.StatusEnum.PLAY){
				return;
			}
		}
		if(AudioNames==null || AudioNames.Length==0){
			return;
		}
		if(audioSource == null){
			this.gameObject.AddComponent<AudioSource>();
			audioSource = this.GetComponent<AudioSource>();
		}
		// With Immidiate set, a clip already playing is replaced rather than left to finish.
		if(!Immidiate && this.audioSource.isPlaying)
		{
			return;	
		}
		string aname = this.AudioNames[Random.Range(0,AudioNames.Length)];
		AudioClip clip = DAL.ResourceMgr.GetAudioById(aname);	
		audioSource.clip = clip;
		
		if(audioSource.clip!=null){
			try{
				// Stops whichever spot with the same name played last; the empty catch covers the
				// case where no entry exists yet.
				s_m_dict[this.name].GetComponent<AudioSource>().Stop();
			}catch{}
			s_m_dict[this.name] = this;
			audioSource.Play();
			isplaying = true;
		}
		print(this.name+":AudioHotSpot:Play "+aname+ " "+(clip==null?"not found res" : clip.ToString()));
	}
	
	public static bool IsAnyHotSpotPlaying(){
		return s_m_dict.Count!=0;
	}
	
	private static Dictionary<string, AudioHotSpot> s_m_dict = new Dictionary<string, AudioHotSpot>();
}
