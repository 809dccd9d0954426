/*
 * Drives the character's animations and voice clips for the current scene. A static table is
 * loaded from a JSON resource and maps each scene name to lists of idle, waving, want-eat,
 * want-sleep and not-happy clips and sounds. Start copies the current scene's entry into the
 * instance arrays. On Awake the character prefab for the active item of one item type, or else its
 * first item, is instantiated as a child, and its Animator becomes girlAnim. The public M methods,
 * several of which the input controller drives each frame, mostly check sofa, sleeping and moving
 * state first, stop audio, then go through PlayRandom or PlayAnimation, which track the current
 * clip in m_currentAniClip.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;
using DAL;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class GLAniController : MonoBehaviour
{
    /// <summary>
    /// Shape of one scene's entry in the JSON table. The _a arrays hold sound ids that PlayRandom
    /// pairs with the matching clip array, and rec and spk name the clips used for microphone
    /// recording and speaking.
    /// </summary>
    [System.Serializable]
    public class AniCtLJSON
    {
        public string[] idls;
        public string[] idls_a;
        public string[] idls_wav;
        public string[] idls_a_wav;
        public string[] wantsleep;
        public string[] wantsleep_a;
        public string[] wanteat;
        public string[] wanteat_a;
        public string[] nothappy;
        public string[] nothappy_a;
        public string rec;
        public string spk;
    }

    /// <summary>
    /// True after a waving or interactive clip was started, and read by
    /// IsInteractiveAnimationPlaying. The plain idle, mood, click, sofa, sleep and mic methods
    /// clear it.
    /// </summary>
    public bool _IsPlaInteractiveAnimation;

    /// <summary>
    /// Maps scene name to clip table and is shared by every instance. It stays empty until Init or
    /// ReInit runs, so ReLoadData finds no entry before then.
    /// </summary>
    static Dictionary<string, AniCtLJSON> s_dict = new Dictionary<string, AniCtLJSON>();
    static bool s_inited = false;
    /// <summary>
    /// Loads the table only on the first call; later calls return at once.
    /// </summary>
    public static void Init()
    {
        if (s_inited)
            return;

        ReInit();
    }
    /// <summary>
    /// Reloads the table from the Resources text asset at json/aniCtl and replaces the whole
    /// dictionary. The flag is set first, so Init will not try again even if this load throws.
    /// </summary>
    public static void ReInit()
    {
        s_inited = true;
        TextAsset textAsset = Resources.Load<TextAsset>("json/aniCtl");
        s_dict = JsonMapper.ToObject<Dictionary<string, AniCtLJSON>>(textAsset.text);
    }

    /// <summary>
    /// Clip and sound arrays for the current scene, overwritten by ReLoadData. They start empty, so
    /// PlayRandom returns null before data is loaded.
    /// </summary>
    public string[] _IdleAniNames = new string[0];
    public string[] _IdleSounds = new string[0];

    public string[] _IdleAniWavingNames = new string[0];
    public string[] _IdleWavingSounds = new string[0];

    public string[] _WantSleepAniNames = new string[0];
    public string[] _WantSleepSounds = new string[0];
    /// <summary>
    /// Fixed index into the two-entry sleep arrays, drawn once in Start. ToSleep, ToAwake,
    /// MSleepIdle and the bedroom case of PlayRandom all use it, so the lie-down, sleep and wake
    /// clips stay matched.
    /// </summary>
    private int _current_bedscene_tag;
    /// <summary>
    /// Fixed index into the want-sleep clips, drawn in Start; the room scenes replay this same clip
    /// on every want-sleep call.
    /// </summary>
    private int _current_wantsleep_tag;

    public string[] _WantEatAniNames = new string[0];
    public string[] _WantEatSounds = new string[0];
    /// <summary>
    /// Fixed index into the want-eat clips, used the same way as the want-sleep index.
    /// </summary>
    private int _current_wanteat_tag;

    public string[] _NotHappyAniNames = new string[0];
    public string[] _NotHappySounds = new string[0];

    public string _RecordAniName = string.Empty;
    public string _SpeakAniName = string.Empty;

    private string[] _ToAwake = new string[] { "liedown_04", "liedown_00" };
    private string[] _ToSleep = new string[] { "liedown_05", "liedown_01" };
    private string[] _SleepIdle = new string[] { "liedown_05", "liedown_01" };

    private string[] _MoveIdle = new string[] { "walk_00" };
    private string[] _MoveSitSofaIdle = new string[] { "sit_00", "sit_01" };

    /// <summary>
    /// Built-in click and eating clips that are not taken from the JSON table. Their sound arrays
    /// are empty, so PlayRandom plays no audio with them.
    /// </summary>
    private string[] _ContinueClick = new string[] { "damage_25" };
    private string[] _ContinueClickSound = new string[0];

    private string[] _ContinueClick2 = new string[] { "down_20_p" };
    private string[] _ContinueClickSound2 = new string[0];

    private string[] _ToEat = new string[] { "eat_begin" };
    private string[] _ToEatSound = new string[0];

    private string _setDownSofa = "sitdown";
    /// <summary>
    /// Name of the last clip requested. PlayRandom uses it to avoid repeats, MMoveIdle uses it to
    /// avoid restarting the walk, and PlayAnimation uses it to detect the lying-down click clip.
    /// </summary>
    public string m_currentAniClip = string.Empty;
    public Animator girlAnim;
    #region Awake
    void Awake()
    {
        InitGameObj();
    }

    /// <summary>
    /// Picks which character prefab to show: the active item of the item type, or else the first
    /// item of that type. If the type is unknown, nothing is loaded and girlAnim stays unset.
    /// </summary>
    void InitGameObj()
    {
        string itemType = "T_top";

        DAL.DALItemType itemTypeObj = DAL.DALItemType.GetObjById(itemType);
        if (itemTypeObj == null)
        {
            GLConsole.Log("Not Found Item Type Id : " + itemType + " @scene:" + SceneManager.GetActiveScene().name);
            return;
        }

        DAL.DALPetItem item = null;
        //! 找出  激活状态的 item
        item = GetActivedItemByItemType(itemTypeObj);
        if (item == null)
        {
            //! 默认挑选第一个
            List<DAL.DALPetItem> itemList = itemTypeObj.GetItemList();
            if (itemList.Count > 0)
                item = itemList[0];
        }

        LoadByItem(item);

    }

    /// <summary>
    /// Returns the first item of the type, in list order, whose IsActive is true, or null when
    /// there is none.
    /// </summary>
    public static DALPetItem GetActivedItemByItemType(DALItemType itemTypeObj)
    {
        //! 找出  激活状态的 item
        List<DAL.DALPetItem> itemList = itemTypeObj.GetItemList();
        foreach (var curItem in itemList)
        {
            if (curItem.IsActive())
            {
                return curItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Swaps the character by destroying every current child and then instantiating the item's
    /// prefab. Destroy takes effect at the end of the frame, so the old children still exist until
    /// then.
    /// </summary>
    public void LoadByItem(DAL.DALPetItem itemObj)
    {
        foreach (Transform child in transform)
            GameObject.Destroy(child.gameObject);

        LoadGameObj(itemObj);
    }

    /// <summary>
    /// Instantiates the item's prefab under this object with an identity local transform, names it
    /// GirlRoot and takes its Animator. It returns early, leaving girlAnim as it was, when the item
    /// or its prefab is missing.
    /// </summary>
    void LoadGameObj(DAL.DALPetItem itemObj)
    {
        if (itemObj == null)
        {
            GLConsole.Log("Not Found Default Item, Item Type Id : @scene:" + SceneManager.GetActiveScene().name);
            return;
        }

        GameObject prefabObj = itemObj.GetResourceObj() as GameObject;
        if (prefabObj == null)
            return;
        GameObject clone = Instantiate(prefabObj);
        clone.transform.name = "GirlRoot";
        clone.transform.parent = this.transform;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localRotation = Quaternion.Euler(Vector3.zero);
        clone.transform.localScale = new Vector3(1, 1, 1);

        girlAnim = clone.GetComponent<Animator>();

        // For these four prefabs, an item that is not active is shown with every material tinted
        // black; the tint is applied by the coroutine.
        if (prefabObj.name == "f05_21" || prefabObj.name == "f05_22" || prefabObj.name == "f05_23" || prefabObj.name == "f05_24")
        {
            if (!itemObj.IsActive()) StartCoroutine(WaitToResetColor());
        }

        // If the scene has a SleepSceneModifier with a FadeIn, a 1.5 second fade-in starts after
        // each load.
        if (GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
        {
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.5f);
        }
    }

    IEnumerator WairResetPosition()
    {
        yield return new WaitForSeconds(0);
        Transform girlTransform;
        Transform pelvisRootTransform;
        girlTransform = this.transform.Find("f05");
        girlTransform.localPosition = Vector3.zero;
        girlTransform.localRotation = Quaternion.Euler(Vector3.zero);
        girlTransform.localScale = new Vector3(1, 1, 1);

        pelvisRootTransform = this.transform.Find("PelvisRoot");
        pelvisRootTransform.localPosition = Vector3.zero;
        pelvisRootTransform.localRotation = Quaternion.Euler(Vector3.zero);
        pelvisRootTransform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Waits until a later frame, after the deferred Destroy of any earlier GirlRoot, so Find
    /// returns the new clone. It then sets every skinned mesh material to black. Reading materials
    /// gives per-renderer instances, so the prefab's shared materials are left unchanged.
    /// </summary>
    IEnumerator WaitToResetColor()
    {
        yield return new WaitForSeconds(0);
        Transform girlTransform;
        SkinnedMeshRenderer[] mr;
        girlTransform = this.transform.Find("GirlRoot");
        mr = girlTransform.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int j = 0; j < mr.Length; j++)
        {
            foreach (Material mat in mr[j].materials)
            {
                mat.color = Color.black;
            }
        }
    }
    #endregion

    #region Update
    /// <summary>
    /// Order matters here. The table must be loaded before ReLoadData copies the scene entry, and
    /// the want indexes must be drawn after that, from the loaded lengths. Integer Random.Range
    /// excludes its upper bound, so with two sleep clips the bed index is 0 or 1.
    /// </summary>
    void Start()
    {
        Init();
        ReLoadData();
		_current_bedscene_tag = Random.Range (0, _SleepIdle.Length);
		_current_wantsleep_tag = UnityEngine.Random.Range (0, _WantSleepAniNames.Length);
		_current_wanteat_tag = UnityEngine.Random.Range (0, _WantEatAniNames.Length);
    }

    /// <summary>
    /// Copies the active scene's entry into the instance fields and returns true. When the scene
    /// name has no entry, the fields keep their previous values and the method returns false.
    /// </summary>
    public bool ReLoadData()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        if (s_dict.ContainsKey(currentScene.name))
        {
            AniCtLJSON aniClip = s_dict[currentScene.name];
            _IdleAniNames = aniClip.idls;
            _IdleSounds = aniClip.idls_a;

            _IdleAniWavingNames = aniClip.idls_wav;
            _IdleWavingSounds = aniClip.idls_a_wav;

            _WantEatAniNames = aniClip.wanteat;
            _WantEatSounds = aniClip.wanteat_a;
            _WantSleepAniNames = aniClip.wantsleep;
            _WantSleepSounds = aniClip.wantsleep_a;
            _NotHappyAniNames = aniClip.nothappy;
            _NotHappySounds = aniClip.nothappy_a;

            _RecordAniName = aniClip.rec;
            _SpeakAniName = aniClip.spk;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Drives the mouth while speaking. Once the current state is at least 90% through, it restarts
    /// the speak clip at the given normalized time, so the value chooses which point of the clip is
    /// shown. It sets m_currentAniClip directly and bypasses PlayAnimation.
    /// </summary>
    public void SetMouseOpenNormalSize(float normalSize)
    {
        this.m_currentAniClip = this._SpeakAniName;
        if (girlAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
            girlAnim.Play(this._SpeakAniName, 0, normalSize);
    }
    #endregion

    /// <summary>
    /// Treats a state as finished once 90% of it has played, unless a transition is running. Since
    /// normalizedTime counts loops, a looping clip reads as finished after its first pass.
    /// </summary>
    public bool IsAnimationPlaying()
    {
        return girlAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f
            || girlAnim.IsInTransition(0);
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true during any transition, or while a
    /// clip started as interactive is under 90% played.
    /// </summary>
    public bool IsInteractiveAnimationPlaying()
    {
        return girlAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f
            && _IsPlaInteractiveAnimation
            || girlAnim.IsInTransition(0);
    }

    public bool IsSoundPlaying()
    {
        return GetComponent<AudioSource>() != null && GetComponent<AudioSource>().isPlaying;
    }

    void StopAudioPlay()
    {
        if (GetComponent<AudioSource>())
            GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// A null or empty id clears the clip without playing. An id the resource lookup cannot find
    /// also leaves the clip null, so nothing plays.
    /// </summary>
    void PlayAudio(string audioClipName)
    {
        if (string.IsNullOrEmpty(audioClipName))
        {
            GetComponent<AudioSource>().clip = null;
            return;
        }

        AudioClip audioClip = DAL.ResourceMgr.GetAudioById(audioClipName);
        print("aniCtl:playAudio " + audioClipName + " " + ((audioClip == null) ? "not found res" : audioClip.ToString()));
        GetComponent<AudioSource>().clip = audioClip;
        if (GetComponent<AudioSource>().clip)
            GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Plays the requested clip, except that while the current clip is the lying-down click clip,
    /// the getting-up clip is played instead, whatever was asked. A paused animator (speed 0) is
    /// resumed first.
    /// </summary>
    void PlayAnimation(string clipName)
    {
        if (this.m_currentAniClip == "down_20_p")
        {
            this.m_currentAniClip = "getup_20_p";
        }
        else
        {
            this.m_currentAniClip = clipName;
        }

        if (this.girlAnim.speed == 0)
            this.girlAnim.speed = 1;

        this.girlAnim.Play(this.m_currentAniClip);
    }

    /// <summary>
    /// Picks a clip at random, plays it with a sound and returns its name; it returns null for a
    /// null or empty list. If the pick equals the current clip, the next index is used, wrapping:
    /// with 3 names, current clip at index 2 and pick 2, index 0 is played.
    /// </summary>
    string PlayRandom(string[] names, string[] audioNames)
    {
        if (names == null || names.Length == 0)
            return null;

        int idx = UnityEngine.Random.Range(0, names.Length);

        string ret = names[idx];

        // In the bedroom the random pick is thrown away and the fixed bed index is used, when the
        // list is long enough to hold it.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BedRoom_Scene" && this._current_bedscene_tag < names.Length)
        {
            idx = this._current_bedscene_tag;
        }
        else if (ret == this.m_currentAniClip)
        {
            idx = (idx + 1) % (names.Length);
            ret = names[idx];
        }
        ret = names[idx];

        this.PlayAnimation(ret);

        if (audioNames != null && audioNames.Length != 0)
        {
            // Equal lengths pair clip i with sound i: clips {a,b,c} and sounds {x,y,z} at index 1
            // give b and y. With two sounds, the sound index is drawn on its own.
            int audio_idx = (audioNames.Length != names.Length) ? UnityEngine.Random.Range(0, audioNames.Length) : idx;

            PlayAudio(audioNames[audio_idx]);
        }

        return ret;
    }

    #region M Functions 
    /// <summary>
    /// Stops only the voice audio; the current animation keeps playing.
    /// </summary>
    public void MStopAll()
    {
        StopAudioPlay();
    }

    public void MStartIdleAnimation()
    {
        // Posture takes precedence over the request, in this order: sofa, sleeping, moving; each
        // plays its own idle and returns. The same check opens most of the methods below.
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(this._IdleAniNames, this._IdleSounds);
    }
    #region 招手互动
    /// <summary>
    /// 执行 招手互动 的动作
    /// </summary>
    public void MStartIdleWavingAnimation()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        // Waving is marked interactive, which keeps the input controller's microphone from moving
        // on until the clip nears its end.
        this._IsPlaInteractiveAnimation = true;
        PlayRandom(this._IdleAniWavingNames, this._IdleWavingSounds);
    }
#endregion
    /// <summary>
    /// Plain idle without the posture checks.
    /// </summary>
    public void MStartIdleAr()
    {
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(this._IdleAniNames, this._IdleSounds);
    }

    public void MStartIdleWantEat()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;

        // In the five room scenes, the clip at the index fixed in Start is replayed with no sound.
        // Elsewhere, a random clip with its sound is chosen.
        if (SceneManager.GetActiveScene().name == "BedRoom_Scene"
            || SceneManager.GetActiveScene().name == "CloakRoom_Scene"
            || SceneManager.GetActiveScene().name == "DiningRoom_Scene"
            || SceneManager.GetActiveScene().name == "LivingRoom_Scene"
            || SceneManager.GetActiveScene().name == "MakeUpRoom_Scene"
            )
        {
            PlayAnimation(_WantEatAniNames[_current_wanteat_tag]);
        }
        else
            PlayRandom(this._WantEatAniNames, this._WantEatSounds);
    }

    public void MStartIdleWantSleep()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;

        // Same choice as for want-eat, using the want-sleep lists and index.
        if (SceneManager.GetActiveScene().name == "BedRoom_Scene"
            || SceneManager.GetActiveScene().name == "CloakRoom_Scene"
            || SceneManager.GetActiveScene().name == "DiningRoom_Scene"
            || SceneManager.GetActiveScene().name == "LivingRoom_Scene"
            || SceneManager.GetActiveScene().name == "MakeUpRoom_Scene"
            )
        {
            PlayAnimation(_WantSleepAniNames[_current_wantsleep_tag]);
        }
        else
            PlayRandom(this._WantSleepAniNames, this._WantSleepSounds);
    }

    public void MStartIdleNotHappy()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        PlayRandom(this._NotHappyAniNames, this._NotHappySounds);
    }

    public void MStartIdleContinueClick()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // With a single clip, PlayRandom plays it every time, with no sound.
        PlayRandom(this._ContinueClick, this._ContinueClickSound);
    }

    public void MStartIdleContinueClick2()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        // Once this lying-down clip is current, the next PlayAnimation call plays the getting-up
        // clip instead of what was asked.
        PlayRandom(this._ContinueClick2, this._ContinueClickSound2);
    }

    public void ToEat()
    {
        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        this.PlayRandom(this._ToEat, this._ToEatSound);
    }
    public void ToSleep()
    {
        // Plays the lie-down clip at the bed index with a sound whose id is the clip name prefixed
        // with c/. It skips the posture checks and leaves the interactive flag unchanged.
        StopAudioPlay();
        PlayAnimation(this._ToSleep[_current_bedscene_tag]);

        PlayAudio("c/" + this._ToSleep[_current_bedscene_tag]);
    }

    public void ToAwake()
    {
        // The wake clip at the same bed index as ToSleep, with its c/ sound.
        StopAudioPlay();
        PlayAnimation(this._ToAwake[_current_bedscene_tag]);
        PlayAudio("c/" + this._ToAwake[_current_bedscene_tag]);
    }
    void MSleepIdle()
    {
        // Plays the sleeping pose at the bed index; the M methods come here whenever the pet is
        // sleeping.
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        PlayAnimation(this._SleepIdle[_current_bedscene_tag]);
    }

    /// <summary>
    /// 走路时候 站立
    /// </summary>
    public void MMoveIdle()
    {
        // Starts the walk clip only when another clip is current or the walk has finished, so
        // frequent calls do not restart it mid-stride.
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();

        if (m_currentAniClip != _MoveIdle[0])
        {
            PlayAnimation(_MoveIdle[0]);
        }
        else
        {
            if (!IsAnimationPlaying())
            {
                PlayAnimation(_MoveIdle[0]);
            }
        }
    }

    public void MSitDownSofa()
    {
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        PlayAnimation(this._setDownSofa);
    }

    public void MSitSofaIdle()
    {
        this._IsPlaInteractiveAnimation = false;
        StopAudioPlay();
        // Picks one of the two sofa clips at random on each call.
        PlayAnimation(_MoveSitSofaIdle[UnityEngine.Random.Range(0, _MoveSitSofaIdle.Length)]);
    }

    public void MStartMicRecordAnimation()
    {
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;
        string recAniClip = this._RecordAniName;

        // Set before PlayAnimation, so its lying-down check sees the record clip and plays it as
        // asked.
        this.m_currentAniClip = recAniClip;

        this.PlayAnimation(recAniClip);
    }

    public void MStartMicSpeakAnimation()
    {
        StopAudioPlay();
        this._IsPlaInteractiveAnimation = false;

        // Starts the speak clip from its beginning, if the current state is at least 90% through;
        // later SetMouseOpenNormalSize calls move the mouth.
        this.SetMouseOpenNormalSize(0.0f);
    }

    /// <summary>
    /// Clips and sounds stepped through in order by MStartRandomAni. When the sound array is not
    /// empty, it is indexed with the clip index, so it needs an entry for each clip.
    /// </summary>
    public AnimationClip[] _RandomAniAll = new AnimationClip[0];
    public string[] _RandomAniAllSound = new string[0];
    private int current_random_ani;

    /// <summary>
    /// Steps to the next clip when tag is 1 and to the previous one for any other value, wrapping
    /// at both ends. With 3 clips, index 2 and tag 1 gives 0, and index 0 and tag 0 gives 2. The
    /// counter starts at 0, so the first forward call plays index 1.
    /// </summary>
    public void MStartRandomAni(int tag = 1)
    {
        if (this._RandomAniAll.Length <= 0)
            return;

        if (DALPetInfo.IsSitSoFa())
        {
            MSitSofaIdle();
            return;
        }
        if (DALPetInfo.IsSleeping())
        {
            MSleepIdle();
            return;
        }
        if (DALPetInfo.IsMoving())
        {
            MMoveIdle();
            return;
        }

        StopAudioPlay();


        if (tag == 1)
        {
            current_random_ani++;

        }
        else
        {
            current_random_ani--;
        }

        if (current_random_ani < 0)
            current_random_ani = _RandomAniAll.Length - 1;
        if (current_random_ani >= _RandomAniAll.Length)
            current_random_ani = 0;

        PlayAnimation(_RandomAniAll[current_random_ani].name);

        if (_RandomAniAllSound.Length != 0)
            PlayAudio("c/" + _RandomAniAllSound[current_random_ani]);
    }

    public string MStartInteractiveAnimation(string[] animtionNames, string[] audioNames, bool waitingOtherInteractive = false)
    {
        // With waitingOtherInteractive set, returns null and changes nothing while another
        // interactive clip is still playing. Otherwise it returns the chosen clip name, or null
        // for an empty list.
        if (waitingOtherInteractive
            && IsInteractiveAnimationPlaying())
            return null;

        StopAudioPlay();

        this._IsPlaInteractiveAnimation = true;

        return PlayRandom(animtionNames, audioNames);
    }
    #endregion

}
