/*
 * Drives a character from single-finger touches. A swipe of at least 25 pixels plays an
 * interactive animation chosen by swipe direction. A short tap raycasts into the scene and sends
 * the NavMeshAgent either to the tapped floor point or to a sofa anchor. Update dispatches touch
 * phases, then polls CheckMove while is_move is set and CheckCameraMove while a zoom flag is set.
 * Moving and seated state is mirrored into DALPetInfo so later touches can check it. Reaching a
 * sofa disables the agent and runs a coroutine that snaps, rotates and plays sit animations, with
 * isSitting blocking another sofa move until it ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using DAL;

public class GirlMove : MonoBehaviour {

    /// <summary>
    /// Fetched in Start. It is disabled on sofa arrival and re-enabled by a floor tap or by
    /// GoToMove.
    /// </summary>
    private NavMeshAgent nav;
    private GLAniController _anictl;

    /// <summary>
    /// Set by GoToMove and cleared by CheckMove once the character is within 0.1 units of
    /// _target_pos. Update only polls arrival while it is set.
    /// </summary>
    private bool is_move = false;

    /// <summary>
    /// Marks the current move as heading to a sofa anchor. It decides whether arrival sits or idles
    /// and which camera offset is used. A floor tap clears it, and so does the end of
    /// WaitResetGirlPosition.
    /// </summary>
    private bool is_movesofa = false;

    public GameObject _safa_point;
    /// <summary>
    /// Indexed by sofaPointTag. The sofa hotspots map to indices 0, 2 and 3, so the array needs at
    /// least four entries.
    /// </summary>
    public GameObject[] _safa_points;

    /// <summary>
    /// Index of the last chosen sofa anchor. The sofa branch compares it with its previous value to
    /// detect a tap on a different sofa, and CheckCameraMove uses it to pick the camera offset.
    /// </summary>
    int sofaPointTag;
    //开始的
    private Quaternion start_r;
    //结束位置
    private Quaternion end_r;

    /// <summary>
    /// True from the start of WaitResetGirlPosition until about 2.3 seconds later, when its last
    /// wait ends.
    /// </summary>
    private bool isSitting;
    
    //获取点击点
    private Vector3 _begin_point = Vector3.zero;
    public GameObject _camera;
    /// <summary>
    /// Each Touch array holds the clip names passed to MStartInteractiveAnimation together with the
    /// matching Sounds array. All the Sounds arrays are empty.
    /// </summary>
    private string[] Touchleft = new string[] { "kick_25" };
    private string[] SoundsTouchleft = new string[0];
    private string[] TouchRight = new string[] { "kick_21" };
    private string[] SoundsTouchRight = new string[0];
    private string[] TouchBack = new string[] { "jump_10" };
    private string[] SoundsTouchBack = new string[0];
    private string[] TouchFront = new string[] { "pose_00" };
    private string[] SoundsTouchFront = new string[0];
    private string[] TouchFront1 = new string[] { "pose_01" };
    private string[] SoundsTouchFront1 = new string[0];

    private Vector3 end_position = Vector3.zero;
    private Vector3 _target_pos = Vector3.zero;
    /// <summary>
    /// Camera goal position, set in place by CheckCameraMove and kept between frames when no branch
    /// changes it.
    /// </summary>
    private Vector3 _cam_pos= Vector3.zero;

    


    //相机是否移动或者复位
    private bool is_zoomout = false;
    /// <summary>
    /// Each tap sets one of these two flags. CheckCameraMove clears both once the camera is within
    /// 0.05 units of its goal.
    /// </summary>
    private bool is_zoomin = false;
    /// <summary>
    /// Resets the shared flags so a fresh scene never starts out seated or moving.
    /// </summary>
    void Awake()
    {
        DALPetInfo.SetSitSoFa(false);
        DALPetInfo.SetMoving(false);
    }
	void Start() 
    {        
        //获取动画管理器
        nav = GetComponent<NavMeshAgent>();
        // Found by a scene-wide search rather than on this object. Only the swipe path checks it
        // for null.
        _anictl = FindObjectOfType<GLAniController>();
    }
	
	
	void Update () 
    {
		
        // Returning here also skips arrival and camera polling for this frame, not just touch
        // handling.
        if (Commondata.IsMouseOveUGUI)
        {
            return;
        }

        // Only the first touch is read. Stationary and Canceled phases fall through, so a canceled
        // touch never reaches TouchEnd.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    {
                        TouchBegin(touch.position);
                        break;
                    }
                case TouchPhase.Moved:
                    {
                        TouchMove(touch.position);
                        break;
                    }
                case TouchPhase.Ended:
                    {
                        TouchEnd(touch.position);

                        break;
                    }
            }
        }
        if (is_move)
        {

            CheckMove();
        }
        if (_camera != null)
        {
            if (is_zoomout || is_zoomin )
            {
                CheckCameraMove();
            }

        }
	}

    void TouchBegin(Vector3 pos)
    {
        _begin_point = pos;
    }

    void TouchMove(Vector3 point)
    {

    }

    /// <summary>
    /// Classifies the gesture by screen distance. Example: a touch from (100,100) to (160,110) has
    /// length about 60.8, which counts as a swipe; |dx| = 60 &gt; |dy| = 10 and x grew, so
    /// Touchleft plays. A touch from (100,100) to (102,103) has length about 3.6, so it is a tap
    /// and goes to the raycast.
    /// </summary>
    void TouchEnd(Vector3 point) 
    {
        if (IsMouseOverUI||!IS_CanTouch())
            return;
        

        float length = Vector3.Distance(_begin_point, point);
        //play ani
        if (length >= 25.0f)
        {
            // Swipes are ignored while walking or seated on a sofa, so an interactive animation
            // never overrides movement or sitting.
            if (DALPetInfo.IsMoving())
                return;
            if (DALPetInfo.IsSitSoFa())
                return;
            if (_anictl != null)
            {
                // Horizontal wins only when strictly larger; equal dx and dy falls to the vertical
                // branch.
                if (Mathf.Abs(point.x - _begin_point.x) > Mathf.Abs(point.y - _begin_point.y))
                {
                    //touch left or right
                    if (point.x > _begin_point.x)
                    {
                        _anictl.MStartInteractiveAnimation(Touchleft, SoundsTouchleft);
                    }
                    else
                    {
                        _anictl.MStartInteractiveAnimation(TouchRight, SoundsTouchRight);
                    }
                }
                else
                {
                    // Screen y grows upward, so an upward swipe plays TouchBack.
                    if (point.y > _begin_point.y)
                    {
                        _anictl.MStartInteractiveAnimation(TouchBack, SoundsTouchBack);
                    }
                    else
                    {
                        // A downward swipe starts the second pose when the first is the current
                        // clip, and the first pose otherwise.
                        if (_anictl.m_currentAniClip == TouchFront[0])
                        {
                            _anictl.MStartInteractiveAnimation(TouchFront1, SoundsTouchFront1);
                        }
                        else
                        {
                            _anictl.MStartInteractiveAnimation(TouchFront, SoundsTouchFront);
                        }

                    }
                }
            }
        }
        else
        {
            //click point
            //created a ray from current mouseposition
            Ray ray = Camera.main.ScreenPointToRay(point);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                //check hit points
                GameObject hitObject = hit.collider.gameObject;
                // A floor hit cancels any sofa intent and clears the seated flag. It re-enables
                // the agent that sofa arrival disabled before a new destination is set, and sends
                // the camera back to the origin.
                if (hitObject.name == "AudioHotSpot_livingground" || hitObject.name == "AudioHotSpot_ground")
                {
                    if (is_movesofa)
                    {
                        is_movesofa = false;
                    }
                    DALPetInfo.SetSitSoFa(false);
                    nav.enabled = true;
                    
                    is_zoomout = true;
                    is_zoomin = false;
                    GoToMove(hit.point);
                }
                else if (hitObject.name.Contains("AudioHotSpot_sofa"))
                {
                    //沙发点击位置
                    GameObject _safaPoint = null;
                    // Names matching none of the branches below leave sofaPointTag unchanged, so
                    // the previous anchor is reused.
                    int previousSofaPointTag = sofaPointTag;
                    if (hitObject.name == "AudioHotSpot_sofa1")
                    {
                        sofaPointTag = 0;
                    }
                    else if (hitObject.name == "AudioHotSpot_sofa2")
                    {
                        sofaPointTag = 0;
                    }
                    else if (hitObject.name == "AudioHotSpot_sofa3")
                    {
                        sofaPointTag = 2;
                    }
                    else if (hitObject.name == "AudioHotSpot_sofa4")
                    {
                        sofaPointTag = 3;
                    }
                    _safaPoint = _safa_points[sofaPointTag];
                    // Not seated and not mid-sit: walk to the anchor and zoom in.
                    if (!DALPetInfo.IsSitSoFa() && !isSitting)
                    {
                        is_movesofa = true;
                        is_zoomout = false;
                        is_zoomin = true;
                        GoToMove(_safaPoint.transform.position);
                    }
                    else
                    {
                        // Already flagged as seated: only a different sofa starts a new walk, and
                        // tapping the same sofa does nothing.
                        if (!isSitting)
                        {
                            if (previousSofaPointTag != sofaPointTag)
                            {
                                is_movesofa = true;
                                is_zoomout = false;
                                is_zoomin = true;
                                DALPetInfo.SetSitSoFa(false); //不加这行，走点位南侧会晴空动画，直接坐着
                                GoToMove(_safaPoint.transform.position);
                            }
                            else
                            {
                                sofaPointTag = previousSofaPointTag;
                            }
                        }
                        else
                        {
                            // While the sit coroutine runs, the old index is kept so the camera
                            // offset still matches the sofa being sat on.
                            sofaPointTag = previousSofaPointTag;
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Reads the mouse position, not the touch position, and returns true when UICamera.Raycast
    /// reports a hit.
    /// </summary>
    public static bool IsMouseOverUI
    {
        get
        {
            Vector3 mousePos = Input.mousePosition;
            //检测是否ngui
            GameObject nguiHit = UICamera.Raycast(mousePos) ? UICamera.lastHit.collider.gameObject : null;

            if (nguiHit != null)
            {
              
                return true;
            }

            return false;
        }
    }

    /**
     * 判断是否小女孩是否可以点击
    */
    bool IS_CanTouch()
    {
        //假如小女孩睡着了，优先判断
        if (DALPetInfo.IsSleeping())
            return false;
        //不是可以点击状态
        StatusController _cs = StatusController.GetSingleton();
        // WANTEAT and WANTSLEEP show their prompt panel and reject the touch. Any other status, or
        // no controller, allows it, after the sleep check has passed.
        if (_cs != null)
        {
            switch (_cs._CurrentStatus)
            {
                case StatusController.EnumStatus.WANTEAT:
                    {
                        if (TipBombBoxScirpt.instace != null)
                        {
                            TipBombBoxScirpt.instace.PanelShowEat();
                        }
                        return false;
                    }
                case StatusController.EnumStatus.WANTSLEEP:
                    {
                        if (TipBombBoxScirpt.instace != null)
                        {
                            TipBombBoxScirpt.instace.PanelShowSleep();
                        }
                        return false;
                    }
                default:
                    break;

            }
        }
        return true;
    }

    /// <summary>
    /// LookAt is used only to compute the facing rotation, and the original rotation is then
    /// restored so iTween turns the character over 0.8 seconds instead of snapping.
    /// </summary>
    void GoToMove(Vector3 position)
    {
        end_position = position;
        _target_pos = position;
        //save original rotation
        start_r = this.transform.rotation;
        //look at target position
        transform.LookAt(end_position);
        //store target position as base.rotation
        end_r = this.transform.rotation;
        //set rotaion same to original
        transform.rotation = start_r;

        //plya fast smooth rotation effect

        iTween.RotateTo(this.transform.gameObject, end_r.eulerAngles, .8f);
        // The agent must be enabled again after a sofa stop before SetDestination can route it.
        nav.enabled = true;
        if (nav != null)
        {
            nav.isStopped = false;
        }
        nav.SetDestination(position);
        is_move = true;
        // Publishing the moving flag is what makes TouchEnd ignore swipes until arrival.
        DALPetInfo.SetMoving(is_move);

       
        _anictl.MMoveIdle();
    }

    /// <summary>
    /// Both branches use 0.1, so sofa and floor moves finish at the same straight-line distance
    /// from the requested point.
    /// </summary>
    void CheckMove()
    {
        float distance = 0.1f;
        if (is_movesofa)
        {
            distance = 0.1f;
        }
        else
        {
            distance = 0.1f;
        }
        if (Vector3.Distance(_target_pos, transform.position) < distance)
        {
            is_move = false;
            DALPetInfo.SetMoving(is_move);
            if (is_movesofa)
            {
                StopMoveAndToSitState();
            }
            else
            {
                StopMoveAndAnimation();
            }
        }
    }

    void StopMoveAndAnimation()
    {
        if (nav != null)
        {
            nav.isStopped = true;
        }
        // Rotates toward world Euler angles (0,0,0) over 1.2 seconds as the character goes idle.
        iTween.RotateTo(this.transform.gameObject, Vector3.zero, 1.2f);
        _anictl.MStartIdleAnimation();
    }

    void StopMoveAndToSitState()
    {
        if (nav != null)
        {
            nav.isStopped = true;
        }
        // The agent is disabled so that snapping the transform onto the anchor is not overridden
        // by navigation.
        nav.enabled = false;
        StartCoroutine(WaitResetGirlPosition());
    }

    /// <summary>
    /// Timeline: at 0 s it snaps and turns to the anchor; at 0.8 s it sets the seated flag and sits
    /// down; at 1.8 s it plays the sofa idle and clears is_movesofa; at 2.3 s it clears isSitting.
    /// The is_movesofa checks skip the sit steps if a floor tap cleared the flag during a wait.
    /// </summary>
    IEnumerator WaitResetGirlPosition()
    {
        isSitting = true;
        //reset the position
        this.transform.position = _safa_points[sofaPointTag].transform.position;
        iTween.RotateTo(this.transform.gameObject, _safa_points[sofaPointTag].transform.eulerAngles, .8f);
        yield return new WaitForSeconds(0.8f);
        if (is_movesofa)
        {
            DALPetInfo.SetSitSoFa(true);
            _anictl.MSitDownSofa();
        }
        //wait till sitting animation loop to play end
        yield return new WaitForSeconds(1.0f);
        //play idle to animation till sofa

        if (is_movesofa)
        {
            _anictl.MSitSofaIdle();
        }
        is_movesofa = false;
        yield return new WaitForSeconds(0.5f);
        isSitting = false;
    }

    /// <summary>
    /// Lerps with t = deltaTime × 0.5, which is about 0.0083 at 60 fps, so each frame covers under
    /// 1% of the remaining gap. Closing 4.5 units down to 0.05 takes about 540 frames, roughly 9
    /// seconds.
    /// </summary>
    void CheckCameraMove()
    {

        if (is_zoomout)
        {
            _cam_pos.Set(0, 0, 0);
        }
        if (is_zoomin)
        {
            if (is_movesofa)
            {
                //根据沙发点算偏移
                if (sofaPointTag == 0)
                {
                    _cam_pos.Set(-0.35f, 0, -4.5f);
                }
                else if (sofaPointTag == 2)
                {
                    _cam_pos.Set(-1.1f, 0, -4.0f);
                }
                else if (sofaPointTag == 3)
                {
                    _cam_pos.Set(0.55f, 0, -4.3f);
                }
                else
                {
                    _cam_pos.Set(0, 0, -4.5f);
                }
            }
           
            else
            {
                // After the coroutine clears is_movesofa, a zoom-in that is still running keeps
                // its previous goal while seated.
                if (!DALPetInfo.IsSitSoFa())
                {
                    _cam_pos.Set(0, 0, -4.5f);
                }
            }

        }
        _camera.transform.position = Vector3.Lerp(_camera.transform.position, _cam_pos, Time.deltaTime * 0.5f);

        if (Vector3.Distance(_camera.transform.position, _cam_pos) <= 0.05f)
        {
            is_zoomout = false;
            is_zoomin = false;
        }
    }

}
