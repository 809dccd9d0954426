/*
 * Routes player input and the microphone loop to the character once per frame. LateUpdate is
 * skipped while the pointer is over the UI. Otherwise it raycasts the first handled touch into the
 * scene and dispatches it to touch components. It then steps the microphone through none, listen,
 * record and play. Finally, once the current animation has finished, it starts a new idle
 * animation chosen by the pet's status.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GLIptController : MonoBehaviour
{
    public GLMicController _micctl;
    public GLAniController _anictl;
    public Camera _uiCamera;

    Ray m_ray = new Ray();
    Ray m_rayUI = new Ray();
    RaycastHit m_hit = new RaycastHit();

    Vector3 _begin_point = Vector3.zero;
    Vector3 _move_point = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        // Inspector references are replaced by whichever instances FindObjectOfType returns. A
        // missing UICamera tag or object makes the lookup throw; the empty catch leaves _uiCamera
        // null, which disables the UI blocking check.
        _micctl = FindObjectOfType<GLMicController>();
        _anictl = FindObjectOfType<GLAniController>();

        if (_uiCamera == null)
        {
            try
            {
                _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            }
            catch
            {
            }
        }
    }

    void ProcessInput()
    {
        bool bHV = false;
        bool bHDown = false;
        bool bHEnded = false;
        bool bHMoved = false;

        // Only the first touch in a Began, Moved or Ended phase is used; stationary and canceled
        // touches are passed over. Began stores the start point and both rays, Ended stores the
        // end point and a new scene ray, and Moved keeps whichever ray was last stored.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (bHV) break;

            Touch t = Input.GetTouch(i);
            switch (t.phase)
            {
                case TouchPhase.Began:
                    {
                        bHV = true;
                        bHDown = true;
                        m_ray = Camera.main.ScreenPointToRay(t.position);
                        _begin_point = t.position;
                        if (_uiCamera != null)
                        {
                            m_rayUI = _uiCamera.ScreenPointToRay(t.position);
                        }
                    }
                    break;
                case TouchPhase.Moved:
                    {
                        bHV = true;
                        bHMoved = true;
                    }
                    break;
                case TouchPhase.Ended:
                    {
                        bHV = true;
                        bHEnded = true;
                        _move_point = t.position;
                        m_ray = Camera.main.ScreenPointToRay(t.position);
                    }
                    break;
            }
        }

        if (_uiCamera != null)
        {
            // A UI-camera ray hitting any collider within one unit drops the touch; m_rayUI
            // changes only on a Began touch.
            if (Physics.Raycast(m_rayUI, 1f))
            {
                bHV = false;
            }
        }

        if (bHV)
        {
            // The hit object's TouchSpot gets Click with the start point on touch down, or Touch
            // with the end point on release. Without one, a Click message is sent on touch down.
            // The face and gift components are checked independently, so one collider can receive
            // several of these calls.
            if (Physics.Raycast(m_ray, out m_hit))
            {
                if (m_hit.collider.GetComponent<TouchSpot>() != null)
                {
                    if (bHDown)
                        m_hit.collider.GetComponent<TouchSpot>().Click(_anictl, _micctl, _begin_point);
                    else
                        if (bHEnded)
                        m_hit.collider.GetComponent<TouchSpot>().Touch(_anictl, _micctl, _move_point);
                }
                else
                {
                    if (bHDown)
                        m_hit.collider.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
                }

                // The face spot responds to dragging (Moved) instead of release.
                if (m_hit.collider.GetComponent<TouchSpotFace>() != null)
                {
                    if (bHDown)
                        m_hit.collider.GetComponent<TouchSpotFace>().Click(_anictl, _micctl);
                    else
                        if (bHMoved)
                        m_hit.collider.GetComponent<TouchSpotFace>().Touch(_anictl, _micctl);
                }
                else
                {
                    if (bHDown)
                        m_hit.collider.SendMessage("ClickFace", SendMessageOptions.DontRequireReceiver);
                }

                if (m_hit.collider.GetComponent<TouchGift>() != null)
                {
                    if (bHDown)
                        m_hit.collider.GetComponent<TouchGift>().Click();
                    else
                        if (bHEnded)
                        m_hit.collider.GetComponent<TouchGift>().Touch();
                }
            }
        }
    }

    void ProcessMicCtl()
    {
        if (_micctl == null)
            return;

        // Runs only in the five room scenes, and stops the microphone while the pet sleeps.
        if (SceneManager.GetActiveScene().name != "BedRoom_Scene"
            && SceneManager.GetActiveScene().name != "CloakRoom_Scene"
            && SceneManager.GetActiveScene().name != "DiningRoom_Scene"
            && SceneManager.GetActiveScene().name != "LivingRoom_Scene"
            && SceneManager.GetActiveScene().name != "MakeUpRoom_Scene"
            )
        {
            return;
        }
        if (DAL.DALPetInfo.IsSleeping())
        {
            _micctl.MStop();
            return;
        }

        // Hot spot audio, character sound or an interactive clip holds the mic in NONE or LISTEN,
        // while RECORD and PLAY keep advancing.
        bool any_audio_playing = false;
        if (AudioHotSpot.IsAnyHotSpotPlaying())
            any_audio_playing = true;
        if (_anictl.IsSoundPlaying())
            any_audio_playing = true;
        if (_anictl.IsInteractiveAnimationPlaying())
            any_audio_playing = true;

        switch (_micctl._Status)
        {
            case GLMicController.StatusEnum.NONE:
                {
                    if (any_audio_playing) break;

                    if (!_anictl.IsInteractiveAnimationPlaying())
                        _micctl.MStartListen(0.3f);

                }
                break;
            case GLMicController.StatusEnum.LISTEN:
                {
                    if (any_audio_playing) break;

                    if (_micctl.IsFromListenToRecord())
                    {

                        _micctl.MStartRecord();
                        _anictl.MStartMicRecordAnimation();
                    }

                }
                break;
            case GLMicController.StatusEnum.RECORD:
                {
                    if (_micctl.IsFromRecordToPlay())
                    {
                        _micctl.MStartPlay();
                        _anictl.MStartMicSpeakAnimation();
                    }

                }
                break;
            case GLMicController.StatusEnum.PLAY:
                {

                    // Each PLAY frame either returns to listening and stops the character's audio,
                    // or passes the talk level to the speaking mouth.
                    if (_micctl.IsFromPlayToListen())
                    {
                        _micctl.MStartListen(0.3f);
                        _anictl.MStopAll();
                    }
                    else
                    {
                        _anictl.SetMouseOpenNormalSize(_micctl._TalkValNormal);
                    }

                }
                break;
        }
    }

    void PrcoessAniCtl()
    {
        if (_anictl == null)
            return;

        // Leaves a running animation alone; once it has finished, the next idle is picked by
        // status, and a missing status controller or any other status plays plain idle.
        if (_anictl.IsAnimationPlaying())
            return;

        StatusController sobj = StatusController.GetSingleton();
        if (sobj == null)
        {
            _anictl.MStartIdleAnimation();
            return;
        }

        switch (sobj._CurrentStatus)
        {
            case StatusController.EnumStatus.WANTEAT: _anictl.MStartIdleWantEat(); break;
            case StatusController.EnumStatus.WANTSLEEP: _anictl.MStartIdleWantSleep(); break;
            case StatusController.EnumStatus.NOTHAPPY: _anictl.MStartIdleNotHappy(); break;
            default: _anictl.MStartIdleAnimation(); break;
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Commondata.IsMouseOveUGUI)
            return;

        ProcessInput();
        ProcessMicCtl();
        PrcoessAniCtl();
    }

    public void ResetCharaterAction()
    {
        // Stops the microphone and character audio, then asks for a new idle, which only starts if
        // the current animation has finished.
        if (_micctl != null)
            _micctl.MStop();
        if (_anictl != null)
            _anictl.MStopAll();
        PrcoessAniCtl();
    }
}
