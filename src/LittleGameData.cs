/*
 * Static fields shared across scenes; LittleGameController writes Game_Start_Time.
 */
using UnityEngine;

public class LittleGameData
{
    // Game_BreakOut
    public static int Game_BreakOut_Ads_Num = 0;

    // Game_Car
    public static int Game_Car_Ads_Num = 0;

    public static float Game_Start_Time = 0;
}
