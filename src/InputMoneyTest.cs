/*
 * Adds a typed coin amount to the balance, capped so the balance stays at or below 9999, then
 * hides the input.
 */
using UnityEngine;
using DAL;
public class InputMoneyTest : MonoBehaviour {

	public UIInput UIMoneyInput;
	// Use this for initialization
	void Start () {
	
	}
	public void InputMoney()
	{
		int money;
		// Example: with 9000 coins, 999 is accepted and 1000 is ignored.
		if(int.TryParse(UIMoneyInput.value, out money) && 0<=money && money <= 9999-DALPetExp.GetCoinCount())
		{
			DAL.DALPetExp.AddCoin(money);
		}
		UIMoneyInput.gameObject.SetActive(false);
	}
}
