public class GameDrawLineData
{
    // Reset by the mini-game hub before a draw-line game starts.
    public static int Current_Big_Level = 0;
    public static int Current_Big_Level_Count = 0;
    public static int Wantlevel_id = 1;

    public static int Current_Cup = 0;
    public static int Current_Coin = 0;
}
