using Noodle;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseIAPController : MonoBehaviour
{
    [Header("Local Product ID")]
    public string m_ProductID;

    [Header("Product Components")]
    public Text m_PriceText;
    public Text m_QuantityText;

    /// <summary>
    /// Price and quantity are re-read each time the panel is enabled. m_PriceText is required;
    /// m_QuantityText is optional.
    /// </summary>
    void OnEnable()
    {
        // Assign the price from NoodleStore
        m_PriceText.text = NoodleStore.Instance.GetPriceString(m_ProductID);

        if (m_QuantityText != null)
        {
            // Pull in total quantity to be displayed within panel / popup from NoodleStore
            m_QuantityText.text = NoodleStore.Instance.GetProductQuantity(m_ProductID).ToString();
        }
    }

    public void PurchaseProduct()
    {
        NoodleStore.Instance.BuyProduct(m_ProductID);
    }
}
