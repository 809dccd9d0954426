/*
 * Fills the pet info panel from the DAL at Start and lets the user rename the pet. The name and
 * EXP accelerator each appear on two labels.
 */
using UnityEngine;
using DAL;

public class GameInfor_UIController : MonoBehaviour {
    public UILabel L_Level;
    public UILabel L_NameShow;
    public UILabel L_NameShow1;
    public UILabel L_Acc1;
    public UILabel L_Acc2;
    public UIInput I_NameInput;
	// Use this for initialization
	void Start () {
        L_NameShow.text = DALPetInfo.GetPetName();
        L_NameShow1.text = DALPetInfo.GetPetName();
        L_Level.text = DALPetExp.GetCurrentLevel().ToString();
        L_Acc2.text = L_Acc1.text = DALPetExp.GetEXPAccelerator().ToString();
	}

    public void SetName()
    {
        // After saving, the labels are refilled from the DAL, so they show the stored name rather
        // than the raw input.
        DALPetInfo.SetPetName(I_NameInput.value);

        L_NameShow.text = DALPetInfo.GetPetName();
        L_NameShow1.text = DALPetInfo.GetPetName();
    }

    public void OpenURL()
    {
		gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg","2");
    }
	void Update () 
    {

	}
}
