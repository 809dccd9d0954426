/*
 * Runs the level-up map screen. Start reads the pet's current level and, after a short delay,
 * centers the scroll view on that level's item and restyles every reached level as unlocked. The
 * first Update then places the PersonMove marker. After a new level-up, the marker tweens from the
 * previous level's item to the current one and the upgrade sound object is switched on. Leaving
 * for the rewards scene happens right away when a child button is clicked, or 2 seconds after
 * TweenMoveEnd is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LevelUp_UIController : MonoBehaviour {
    public GameObject PersonMove;
    int CurrentLevel;
    public UILabel min_label;
    public GameObject _upgrade_spund;
    /// <summary>
    /// This flag makes LevelUpAni run only once. Because it runs from the first Update, it comes
    /// after Start has set CurrentLevel.
    /// </summary>
    bool is_load = true;

    string LevelUpSceneName = "Scene_LevelUpRewards";

	// Use this for initialization
    void Start () {

       CurrentLevel = DAL.DALPetExp.GetCurrentLevel();

       StartCoroutine(CenterCurrentLevel());

       // Only direct children that carry a UIButton get the click listener.
       foreach (Transform child in transform)
       {
           if (child.GetComponent<UIButton>() != null)
           {
               UIEventListener.Get(child.gameObject).onClick = ClickButton;
           }
       }
    }

    void Update()
    {
        if (is_load)
        {
            is_load = false;
            LevelUpAni();
        }
    }

    public void ClickButton(GameObject Self)
    {
        SceneManager.LoadScene(LevelUpSceneName); 
    }

    IEnumerator CenterCurrentLevel()
    {


        yield return new WaitForSeconds(0.2f);
        UICenterOnChild child = transform.gameObject.GetComponent<UICenterOnChild>();       
        print(CurrentLevel);
        print(child);

       

        // Item numbers are clamped to at least 1. At level 5 the targets are items 5 and 4; at
        // level 1 or 0 both targets are item 1.
        var TargetSelectedCenterOn = transform.Find("LevelupunlockItems - "+ (CurrentLevel >= 1 ? CurrentLevel : 1));
        var TargetSelectedCenterOnDeltStep = transform.Find("LevelupunlockItems - " + (CurrentLevel - 1 >= 1 ? CurrentLevel - 1 : 1));

        if (child != null && TargetSelectedCenterOn.transform != null)
        {
            // A spring strength of 1000 makes the centering snap almost at once. It is lowered
            // back to 8 one second later.
            child.springStrength = 1000;
            if (UplevelController.NewLevelUp == true)//滾到新達到的level先
            {
                child.CenterOn(TargetSelectedCenterOnDeltStep);            
            }
            else //正常roll到目前level
            {
                child.CenterOn(TargetSelectedCenterOn);
            }           
        }

        //解鎖的lv 都不顯示 包含比較舊的
        for (int i = 1; i <= CurrentLevel; i++)
        {
            var level = transform.Find("LevelupunlockItems - " + i);

            if (level != null)
            {
                level.Find("gift - Sprite").gameObject.SetActive(false);
                level.GetComponent<UISprite>().spriteName = "LevelButton-Upgrade";
                level.GetComponent<UIButton>().normalSprite = "LevelButton-Upgrade";
                // The reached level's label takes its colors from min_label.
                level.Find("Label").gameObject.GetComponent<UILabel>().effectColor =min_label.effectColor;       
                level.Find("Label").gameObject.GetComponent<UILabel>().color = min_label.color;  
            }
            
        }

        yield return new WaitForSeconds(1f);
        child.springStrength = 8;
    }

    void LevelUpAni()
    {
        var TargetSelected = transform.Find("LevelupunlockItems - " + (CurrentLevel >= 1 ? CurrentLevel : 1));
        var TargetSelectedDeltStep = transform.Find("LevelupunlockItems - " + (CurrentLevel - 1 >= 1 ? CurrentLevel - 1 : 1));
        // At level 1 the start and end items are the same, so the start point (not the item) is
        // lowered 0.2 to give the tween some distance.
        Vector3 StartPosition = TargetSelectedDeltStep.position;
        if (CurrentLevel == 1)
        {
            StartPosition -= new Vector3(0, 0.2f, 0);
        }

        print(TargetSelectedDeltStep);


        if (UplevelController.NewLevelUp == true)
        {
            // The marker starts 0.2 above the start point. At level 1 this is the item's own
            // height, because the start point was lowered 0.2.
            PersonMove.transform.position = StartPosition + new Vector3(0, 0.2f, 0);
            TweenPosition tween = PersonMove.GetComponent<TweenPosition>();

            if (tween != null)
            {
                // The tween's start is taken from the position set just above. Its end is the
                // current item plus 0.2, converted into this object's local space.
                tween.SetStartToCurrentValue();

                tween.to = transform.InverseTransformPoint(TargetSelected.transform.position + new Vector3(0, 0.2f, 0));
                print(tween.to);
                tween.Toggle();

            }

            _upgrade_spund.SetActive(true);
        }
        else
        {
            // Without a new level-up, the marker is placed straight above the current level's item
            // and does not move.
            PersonMove.transform.position = TargetSelected.position + new Vector3(0, 0.2f, 0);

        }
    }


    /// <summary>
    /// Waits 2 seconds, then loads the rewards scene.
    /// </summary>
    public void TweenMoveEnd()
    {
        StartCoroutine(WaitToLevelUpReward());
    }

    IEnumerator WaitToLevelUpReward()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(LevelUpSceneName); 
    }
}
