/*
 * Shows the level-up reward screen: it hides the share button, shows the current level and the
 * coins from the level-up event, and awards those coins only once.
 */
using UnityEngine;
using DAL;

public class LevelUpRewards_UIController : MonoBehaviour {
    public UILabel L_Level;
    public UILabel L_GiveCoins;
    public UILabel L_UnlockFoodStore;
    public GameObject UnlockItem;

    string shareLink = "https://play.google.com/store/apps/details?id=com.example.app";
	// Use this for initialization
    void Start()
    {
		GameObject.Find ("UI Root").transform.FindChild ("LevelUpRewards - Scene/BackGround-LevelUpRewards/ButtonShare").gameObject.SetActive (false);
        int lv = DAL.DALPetExp.GetCurrentLevel();
        L_Level.text = lv.ToString();

        // The event is looked up for the previous level, so at level 5 this reads E_UpLevel(4).
        DALEvent uplev = DALEvent.E_UpLevel(lv - 1);
        if (uplev != null)
        {
            // The n0 format adds group separators and drops decimals, so 1500 shows as +1,500 in
            // an English culture.
            L_GiveCoins.text = "+" + uplev.GiveCoins.ToString("n0");

            if (UplevelController.NewLevelUp)
            {
                // The flag is cleared before coins are added, so reopening the screen shows the
                // amount without paying it again.
                UplevelController.NewLevelUp = false;
                DALPetExp.AddCoin(uplev.GiveCoins);
            }
        }
        else
        {
            Debug.Log("Error: No level Up event");
        }
    }
    public void ButtonShare()
    {
        Share();
    }

    void Share()
    {
        UM_ShareUtility.ShareMedia("Share to Friends", "I found a Cool talking Game,the link is " + shareLink + " ,I Wish play with you.Come join me!");
    }
}
