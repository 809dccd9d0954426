/*
 * Maps numbered buttons to fixed game indices on the LittleGameController found at Start.
 */
using UnityEngine;

public class LittleGameSelectorUI : MonoBehaviour {
    public LittleGameController litteGameCtl;

	// Use this for initialization
	void Start () {
        // If the scene has no LittleGameController, this is null and every handler below throws.
        litteGameCtl = GameObject.FindObjectOfType<LittleGameController>();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartLittleGame_0()
    {
        // The index selects the entry in the controller's SceneNames array.
        litteGameCtl.StartLittleGame(0);
    }


    public void StartLittleGame_1()
    {
        litteGameCtl.StartLittleGame(1);
    }


    public void StartLittleGame_2()
    {
        litteGameCtl.StartLittleGame(2);
    }

    public void StartLittleGame_3()
    {
        // Index 3 resets this game's static progress first. The reset happens even when the sleep
        // check then blocks the start.
        GameDrawLineData.Current_Big_Level = 0;
        GameDrawLineData.Current_Big_Level_Count = 0;
        GameDrawLineData.Wantlevel_id = 1;
        GameDrawLineData.Current_Cup = 0;
        GameDrawLineData.Current_Coin = 0;
        litteGameCtl.StartLittleGame(3);
    }

    public void StartLittleGame_4()
    {
        litteGameCtl.StartLittleGame(4);
    }


    public void StartLittleGame_5()
    {
        litteGameCtl.StartLittleGame(5);
    }


    public void StartLittleGame_6()
    {
        litteGameCtl.StartLittleGame(6);
    }


    public void StartLittleGame_7()
    {
        litteGameCtl.StartLittleGame(7);
    }
    
    public void StartLittleGame_8()
    {
        litteGameCtl.StartLittleGame(8);
    }

    public void BackToMainGame()
    {
        litteGameCtl.BackToMainGame();
    }
}
