/*
 * Drives the school scene's interaction UI from two input paths each frame. Mouse clicks raycast
 * onto trigger objects to open a computer screen or toggle a table item, and gamepad buttons step
 * through an NPC conversation. An NPC starts a conversation through TalkToNPC, which stores the
 * NPC's URL and icon, shows a Y-key tip and sets isLockInput. Update then waits for Y to open the
 * action panel, and then for A, B or X to pick an action. Each pick hides the panel and schedules
 * HideTalk one second later, which clears both flags, so the player must enter an NPC trigger
 * again to talk.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Invector.vCharacterController;
using UnityStandardAssets.CrossPlatformInput;
public class SchoolSceneUI : MonoBehaviour
{
    /// <summary>
    /// Static instance set in Awake. NPC triggers reach the UI through it, so the last instance to
    /// wake is the one they use.
    /// </summary>
    public static SchoolSceneUI main;
    //UI场景
    public GameObject computerScreenPanel;//屏幕
    public GameObject NPCActionPanel;//互动选择面板
    public GameObject actionTipA;//A键正显示的文字背景图
    public GameObject actionTipB;//B键正显示的文字背景图
    public GameObject actionTipX;//X键正显示的文字背景图
    public GameObject actionTipY;//Y键正显示的文字背景图
    public Text actionTipAText;//A键正显示的文字
    public Text actionTipBText;//B键正显示的文字
    public Text actionTipXText;//X键正显示的文字
    public Text actionTipYText;//Y键正显示的文字
    public GameObject actionDownloadButton;//是否下载APP面板
    public string[] urls;//用于点击进入电脑的url
    public Sprite[] icons; //下载界面的ICON
    public Image downloadIcon;//下载面板的Image
    /// <summary>
    /// Holds the number parsed from the last clicked screen's name. It is 1-based, so one is
    /// subtracted before it indexes urls and icons.
    /// </summary>
    private int currentComputer = 0;
    private string currentUrl = string.Empty;
    /// <summary>
    /// Set while the player stands in an NPC trigger. Gamepad handling in Update runs only while it
    /// is true.
    /// </summary>
    public bool isLockInput = false;
    /// <summary>
    /// False means Update is waiting for Y to open the action panel; true means the panel is open
    /// and A, B, X or Y pick an action.
    /// </summary>
    public bool isTalk = false;
    public vThirdPersonController personController;
    private void Awake()
    {
        main = this;
    }
    void Update()
    {
        // A time scale of zero is treated as paused, so neither mouse nor gamepad input is
        // handled.
        if (Time.timeScale == 0f)
        {
            return;
        }
        #region ---鼠标操作----
        if (Input.GetMouseButtonDown(0) && Camera.main)
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Only colliders on the Triggers layer within 800 units are hit; the mask is 1 shifted
            // left by that layer's index.
            if (Physics.Raycast(ray, out hit, 800, 1 << LayerMask.NameToLayer("Triggers")))
            {
                if (hit.collider.name.Contains("ComputerScreen"))
                {
                    // The screen number is the part after the first underscore in the collider
                    // name. For example, ComputerScreen_2 gives 2, which selects urls[1] and
                    // icons[1]; a name without a number there makes the parse or the indexing
                    // throw.
                    currentComputer = int.Parse(hit.collider.name.Split('_')[1]);
                    currentUrl = urls[currentComputer - 1];
                    downloadIcon.sprite = icons[currentComputer - 1];
                    SetComputerScreenPanel(true);
                }
                else if (hit.collider.name.Contains("TableChrome"))
                {
                    // Each click flips whether the table's first child is active.
                    GameObject dynamicChrome = hit.collider.transform.GetChild(0).gameObject;
                    if (dynamicChrome.activeSelf)
                    {
                        dynamicChrome.SetActive(false);
                    }
                    else
                    {
                        dynamicChrome.SetActive(true);
                    }
                }
            }
        }
        #endregion
        #region ---手柄操作---
        if (isLockInput)
        {
            if (!isTalk)
            {
                if (UIGetButton(KeyCode.Y))//控制Y键触发交互行为
                {
                    isTalk = true;
                    SetNPCActionPanel(true);
                }
            }
            else
            {
                // A, B and X are checked in that order in an else chain, so only the first pressed
                // button is acted on in a frame.
                if (UIGetButton(KeyCode.A))//控制A键触发NPC指定行为--打招呼
                {
                    // Crossfades the player character's animator to the Hello state over 0.1
                    // seconds of fixed time.
                    personController.animator.CrossFadeInFixedTime("Hello", 0.1f);
                    SetNPCActionPanel(false);
                    // Invoke finds HideTalk by its name as a string, so renaming that method means
                    // changing this string too. Until HideTalk runs, isLockInput and isTalk stay
                    // set.
                    Invoke("HideTalk", 1f);
                }
                else if (UIGetButton(KeyCode.B))//控制B键触发NPC指定行为--再见
                {
                    personController.animator.CrossFadeInFixedTime("Bye", 0.1f);
                    SetNPCActionPanel(false);
                    Invoke("HideTalk", 1f);
                }
                else if (UIGetButton(KeyCode.X))//控制X键触发NPC互动-结束
                {
                    SetNPCActionPanel(false);
                    Invoke("HideTalk", 1f);
                }
                else
                {
                    if (actionDownloadButton.activeSelf)
                    {
                        // Y, the download choice, is acted on only while the download button
                        // object is active.
                        if (UIGetButton(KeyCode.Y))//控制Y键触发NPC互动-下载
                        {
                            SetNPCActionPanel(false);
                            Invoke("HideTalk", 1f);
                            SetComputerScreenPanel(true);
                        }
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Called through Invoke after an action. Clearing isLockInput stops gamepad handling until
    /// TalkToNPC(true) sets it again.
    /// </summary>
    private void HideTalk()
    {
        isLockInput = false;
        isTalk = false;
    }
    /// <summary>
    /// UI界面手柄事件监听
    /// </summary>
    /// <param name="_Button"></param>
    /// <returns></returns>
    bool UIGetButton(KeyCode _Button)
    {
        // The button is looked up by the KeyCode's name, so KeyCode.Y becomes "Y"; the
        // cross-platform input buttons must be named A, B, X and Y.
        if (CrossPlatformInputManager.GetButtonDown(_Button.ToString()))
        {
            return true;
        }
        return false;
    }
    //电脑界面
    public void SetComputerScreenPanel(bool _show)
    {
        computerScreenPanel.SetActive(_show);
    }
    //NPC互动界面
    public void SetNPCActionPanel(bool _show)
    {
        Debug.Log("=SDDD===="+ _show);
        // All key tips and the download button are hidden whether the panel is being shown or
        // hidden.
        ShowActionList(KeyCode.None);//隐藏所有键位提示
        actionDownloadButton.SetActive(false);
        NPCActionPanel.SetActive(_show);
    }
    //下载程序按钮
    public void DownloadApp()
    {
    }
    //控制NPC交互界面
    public void TalkToNPC(bool _enter, string _url = "", Sprite _uiIcon = null)
    {
        if (_enter)
        {
            // The URL and icon passed by the NPC replace whatever a clicked computer screen set
            // earlier.
            currentUrl = _url;
            downloadIcon.sprite = _uiIcon;
            // Only the Y tip is shown, labelled with the translated Talk text.
            ShowActionList(KeyCode.Y, "Talk");
            isLockInput = true;
        }
        else
        {
            ShowActionList(KeyCode.None);
            isLockInput = false;
            isTalk = false;
            // Leaving the trigger resets both flags and hides the panel at once, without waiting
            // for HideTalk.
            SetNPCActionPanel(false);
        }
    }
    //显示操作栏
    public void ShowActionList(KeyCode _key, string _str = "")
    {
        //Sit Down      换成坐下
        //Talk          换成交谈
        if (_str.Contains("Sit Down"))
        {
            _str = "坐下";
        }
        // Each check replaces the whole string, so any text that contains Sit Down or Talk becomes
        // just the translated word.
        if (_str.Contains("Talk"))
        {
            _str = "交谈";
        }
        // Showing one key's tip leaves the other tips as they were. Only KeyCode.None hides all
        // four, and any other key is ignored.
        if (_key == KeyCode.A)
        {
            actionTipAText.text = "(A)" + _str;
            actionTipA.SetActive(true);
        }
        else if (_key == KeyCode.B)
        {
            actionTipBText.text = "(B)" + _str;
            actionTipB.SetActive(true);
        }
        else if (_key == KeyCode.X)
        {
            actionTipXText.text = "(X)" + _str;
            actionTipX.SetActive(true);
        }
        else if (_key == KeyCode.Y)
        {
            actionTipYText.text = "(Y)" + _str;
            actionTipY.SetActive(true);
        }
        else if (_key == KeyCode.None)
        {
            actionTipA.SetActive(false);
            actionTipB.SetActive(false);
            actionTipX.SetActive(false);
            actionTipY.SetActive(false);
        }
    }
    /// <summary>
    /// 检测鼠标是否在UI之上
    /// </summary>
    public bool IsMouseOverUI
    {
        get
        {
            Vector3 position = Input.mousePosition;
            // True when UICamera's raycast reports a hit at the mouse position; the collider of
            // its last hit decides the result.
            GameObject lastIsCheck = UICamera.Raycast(position) ? UICamera.lastHit.collider.gameObject : null;
            if (lastIsCheck != null)
            {
                return true;
            }
            return false;
        }
    }
    public bool IsMouseOveUGUI
    {
        get
        {
            // Checks the pointer against the UI objects of the current EventSystem.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                return true;
            return false;
        }
    }
    public void BackLivingRoom()
    {
        // Loads the living room scene by name, replacing the current scene.
        SceneManager.LoadScene("LivingRoom_Scene");
    }
}
