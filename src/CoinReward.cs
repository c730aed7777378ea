using TMPro;
using UnityEngine;

/// <summary>
/// A coin reward panel: when it is shown, amount is added to the bank and saved.
/// </summary>
public class CoinReward : MonoBehaviour
{
    public int amount;
    public TextMeshProUGUI amountTxt;

    /// <summary>
    /// Coins given per day of a login streak; day 3 of the streak gives three times this.
    /// </summary>
    public int amountPerDay = 100;

    void OnEnable()
    {
        if (amount > 0)
        {
            GeneralGameController.instance.bank.Add(amount);
            SaveLoadHandler.SaveCurrencyData();
        }
    }

    public void SetProgressiveDay(int day)
    {
        amount = amountPerDay * day;
        amountTxt.text = amount.ToString();
    }
}
