/*
 * Shows the coin count with thousands separators and eases the shown number toward the stored
 * count.
 */
using UnityEngine;
using DAL;
public class NowCoinsCountUpdater : MonoBehaviour
{
    private UILabel uiLabelForCoins;

    public float NowCoinsCount;
    public int CurrentShowCoinsCount;
    public int TargetCoinsCount;

    void Start()
    {
        DALPetExp.Load();
        NowCoinsCount = DALPetExp.GetCoinCount();
        uiLabelForCoins = GetComponent<UILabel>();
        if (uiLabelForCoins != null)
        {
            uiLabelForCoins.text = DALPetExp.GetCoinCount().ToString("n0");
        }
    }
    void Update()
    {
        TargetCoinsCount = DALPetExp.GetCoinCount();
        if (TargetCoinsCount != CurrentShowCoinsCount)
        {
            // Each frame the shown value closes 20% of the gap. Going from 100 to 200 shows 120,
            // then 136, and so on, until the rounded value reaches the target.
            NowCoinsCount = Mathf.Lerp(NowCoinsCount, TargetCoinsCount, 0.2f);
            CurrentShowCoinsCount = Mathf.RoundToInt(NowCoinsCount);
            uiLabelForCoins.text = CurrentShowCoinsCount.ToString("n0");
        }

    }
}
