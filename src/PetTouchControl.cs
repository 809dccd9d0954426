/*
 * Turns touches into control of the pet object. One finger that starts on a TouchSpot triggers it
 * and drags the pet, one starting on another collider turns it about Y, and two fingers pinch to
 * scale, with Update flagging each step and LateUpdate applying it. LateUpdate also restarts the
 * idle animation whenever playback is on and nothing plays.
 */
using UnityEngine;

public class PetTouchControl : MonoBehaviour {
	public GameObject Obj_pet;
	public GLAniController _anictl;
	/// <summary>
	/// Touch, pet position and pet angles at touch start; drags and turns are measured from these,
	/// not from the last frame.
	/// </summary>
	private Vector3 begin_position = Vector3.zero;
	private Vector3 begin_pet_positon = Vector3.zero;
	private Vector3 begin_pet_roation = Vector3.zero;
	private Vector3 snap_position = Vector3.zero;
	public  static PetTouchControl instance;
	private bool is_move 	= false;
	private bool is_roation = false;
	public 	bool is_animation = true;
	public 	UIButton button_pause;
	/// <summary>
	/// Pinch counter moved in 0.1 steps and kept between 1 and 10; it limits scaling but is not the
	/// scale itself.
	/// </summary>
	private float distance = 5;
	public float moveSpeed = 1;
	private Vector2 oldPosition1 = new Vector2();
	private Vector2 oldPosition2 = new Vector2();
	private bool is_scaling=false;

	private void Awake () {	
		_anictl = FindObjectOfType<GLAniController>();
		instance = this;
	}


	private void Start () {
	}

	private void Update () {
		if ( Input.touchCount == 1 ) {
			Touch touch = Input.GetTouch(0);
			switch ( touch.phase ) {
			case TouchPhase.Began:
				TouchBegin(touch.position);
				break;
			case TouchPhase.Moved:
				TouchMove(touch.position);
				break;
			case TouchPhase.Ended:
				TouchEnd(touch.position);
				break;
			}
		}else if ( Input.touchCount > 1){
			// A pinch ends any drag, so the finger left after it does not move from a stale start.
			is_move 	= false;
			is_roation 	= false;
			MultipleMove();
		}
	}

	private void LateUpdate() {
		
		// The early return for a missing controller also skips the scaling step below.
		if ( is_animation == true ) {
			if ( _anictl == null ) return;
			
			if ( _anictl.IsAnimationPlaying() == false ){
				_anictl.MStartIdleAr();
			}
		}

		if (is_scaling) {
			Vector3 nowScale = Obj_pet.transform.localScale;
			// Adds the current scale times deltaTime in moveSpeed's direction; at 60 fps a scale
			// of 4 grows to about 4.067 in one step.
			Obj_pet.transform.localScale = Obj_pet.transform.localScale + 
				new Vector3 (
					nowScale.x* Time.deltaTime * moveSpeed,
					nowScale.y * Time.deltaTime * moveSpeed,
					nowScale.z * Time.deltaTime * moveSpeed);
			is_scaling = false;

		}
	}

	private void TouchBegin(Vector3 position) {
		begin_position = position;
		begin_pet_positon = Obj_pet.transform.position;
		begin_pet_roation = Obj_pet.transform.rotation.eulerAngles;

		// Casts from Input.mousePosition, which Unity normally fills from the first touch, not
		// from the position argument.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;

		// A TouchSpot hit triggers the spot and starts a drag, another collider starts a turn, and
		// no hit starts neither.
		if(Physics.Raycast(ray, out hitInfo)) {
			TouchSpot touchspot = hitInfo.collider.GetComponent<TouchSpot>();
			
			if (touchspot != null) {
				touchspot.Click (_anictl);
				is_move = true;
			}else{
				is_roation = true;
			}
		}

	}

	private void TouchMove(Vector3 position) {
		if ( is_move == true ) {
			MovePet(position);
		}

		if ( is_roation == true ) {
			RoationPet(position);
		}
	}

	private void TouchEnd(Vector3 position) {
		// A touch that began on a spot has already reacted in TouchBegin.
		bool reacted = is_move;
		is_move 	= false;
		is_roation 	= false;

		// 0.1 pixels is effectively no movement, so a plain tap that did not react in TouchBegin
		// reacts here.
		if (!reacted && Vector3.Distance(begin_position,position) < 0.1f) {   
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if(Physics.Raycast(ray, out hitInfo)) {
				TouchSpot touchspot = hitInfo.collider.GetComponent<TouchSpot>();
				if (touchspot != null) {
					touchspot.Click (_anictl);
				}
			}
		}
	}

	private void MovePet(Vector3 position) {
		// Moves 0.005 world units per pixel from the start position, keeping the current Z: 200
		// pixels right moves the pet 1 unit right.
		snap_position.Set((position.x - begin_position.x)*0.005f + begin_pet_positon.x, 
		                   (position.y - begin_position.y)*0.005f + begin_pet_positon.y,
		                   Obj_pet.transform.position.z); 
		
		Obj_pet.transform.position =  snap_position;
	}

	private void RoationPet(Vector3 position) {
		float snap_double = 0;
		// Half a degree per pixel against the finger: 100 pixels right lowers the start Y angle by
		// 50 degrees.
		snap_double = begin_pet_roation.y - (position.x - begin_position.x)*0.5f;
		Obj_pet.transform.rotation = Quaternion.Euler( Obj_pet.transform.rotation.x,  snap_double, Obj_pet.transform.rotation.z);
	}

	/// <summary>
	/// Restores position (0, -3, -5), 180 degrees about Y and scale 4, unless the info panel is
	/// open.
	/// </summary>
	public void ResetPOsition()
    {
		//reset position
		
		if ( CamerControl.instance.info_is_visible == true ) return;
		
		Obj_pet.transform.position = new Vector3( 0f , -3.0f, -5f );
		Obj_pet.transform.rotation = Quaternion.Euler(0f,180f,0f);
		Obj_pet.transform.localScale = new Vector3(4f,4f,4f);
	}

	/// <summary>
	/// Stopping halts every animation; resuming only sets the flag, and LateUpdate starts idle on
	/// the next frame.
	/// </summary>
	public void PauseAnimation() {

		if ( CamerControl.instance.info_is_visible == true ) return;
		
		if ( is_animation == true ) {
			is_animation = false;
			_anictl.MStopAll();
			button_pause.normalSprite = "bofang";
		}else{
			is_animation = true;
			button_pause.normalSprite = "zanting";
		}
	}
	//多点触摸自动缩放
	private void MultipleMove() {

		Touch oneTouch = Input.GetTouch (0);
		Vector2 p1 = oneTouch.position;
		Vector2 p2 = Input.GetTouch (1).position;
		// A new pinch only records its points, so its first step compares against this gesture.
		if (oneTouch.phase == TouchPhase.Began || Input.GetTouch (1).phase == TouchPhase.Began) {
			oldPosition1 = p1;
			oldPosition2 = p2;
			return;
		}
		// An unchanged spread falls to the shrink branch.
		if (IsEnlarge(oldPosition1,oldPosition2,p1,p2))
        {//放大
			// At either limit no step is flagged, though the stored points still update.
			if (distance < 10)
            {
				distance += 0.1f;
				moveSpeed = 1;
				is_scaling = true;
			}
		}else
        {//缩小
			if (distance > 1)
            {
				distance -= 0.1f;
				moveSpeed = -1;
				is_scaling = true;
			}
		}
		oldPosition1 = p1;
		oldPosition2 = p2;
	}


	/// <summary>
	/// Compares the two spreads: points 100 px apart moving to 120 px apart give true.
	/// </summary>
	private bool IsEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {        
        float length1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float length2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
		
		if(length1 < length2)
			return true;
		return false;

	}
}
