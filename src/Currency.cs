/*
 * Keeps the player's coin balance as a ScriptableInt whose value mirrors
 * SaveLoadHandler.currencyData.currencyPoint.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CurrencySavable", menuName = "CurrencySavable")]
public class Currency : ScriptableInt
{
	public override void Init()
	{
		//Get this from save data
		value = SaveLoadHandler.currencyData.currencyPoint;
	}
	public override bool Spend(int amount)
	{
		// Reloads from save data before comparing, then writes back and saves; with a balance of
		// 100, Spend(100) leaves 0 and returns true, while Spend(101) returns false.
		value = SaveLoadHandler.currencyData.currencyPoint;
		if (amount > value)
		{

			Debug.Log("Insufficient fund, current bank balance : " + value.ToString());
			return false;
		}
		else
			value -=amount;
		SaveLoadHandler.currencyData.currencyPoint = value;
		Debug.Log("Purchase completed, current bank balance : " + value.ToString());
		SaveLoadHandler.SaveCurrencyData();
		return true;
	}

	public override void Add(int amount)
	{
		var saveData = SaveLoadHandler.currencyData;
		value = saveData.currencyPoint + amount;
		saveData.currencyPoint = value;
		Debug.Log("Money successfully banked, current bank balance : " + value.ToString());
	}

    public override bool CheckEnough(int amount)
    {
		// Uses the cached value without reloading; an amount equal to the balance passes.
		if(amount > value)
        {
			return false;
        }
		return true;
    }
}
