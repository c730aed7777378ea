using UnityEngine;

/// <summary>
/// A pickup on the grid. Collecting banks one coin, counts it for this run and hides the pickup
/// until its grid places it again.
/// </summary>
public class Collectables : MonoBehaviour
{
    public int typeID;

    public delegate void NoArg();
    public static event NoArg OnCollected;

    public void Collected()
    {
        GameController.instance.currencyCollectables.Add(1);
        GeneralGameController.instance.bank.Add(1);
        gameObject.SetActive(false);

        if (OnCollected != null)
        {
            OnCollected();
        }
    }
}
