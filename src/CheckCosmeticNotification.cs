/*
 * Shows or hides a cosmetic notification marker, depending on whether its source reports
 * hasNotification. The source is the whole database, one part or one item, chosen by type. Every
 * instance subscribes to a shared static delegate in Awake, so OnInteraction on any instance makes
 * all of them recheck. Each one also rechecks when enabled.
 */
using UnityEngine;

public class CheckCosmeticNotification : MonoBehaviour
{
    public GameObject CosmeticNotification;
    public CustomisationDataBase DB;
    public DB_Objects db_object;
    public AccesariesLayeredDB item;
    public Type type;
    public delegate void Notification();
    /// <summary>
    /// Static, so one invocation reaches every live subscribed instance.
    /// </summary>
    public static Notification OnNotificationChecked;
    void Awake()
    {
        OnNotificationChecked += UpdateStatus;
    }

    public enum Type
    {
        all,
        part,
        item
    }

    void OnDestroy()
    {
        OnNotificationChecked -= UpdateStatus;
    }

    void OnEnable()
    {
        UpdateStatus();
    }

    public void OnInteraction()
    {
        if (OnNotificationChecked != null)
        {
            OnNotificationChecked();
        }
    }

    public void UpdateStatus()
    {
        try
        {
            // Hidden first so an unset or quiet source leaves it hidden; exceptions are swallowed
            // below, keeping whatever state was reached.
            CosmeticNotification.SetActive(false);
            if (type == Type.all)
            {
                if (DB != null && DB.hasNotification)
                {
                    CosmeticNotification.SetActive(true);
                }
            }
            else if (type == Type.part)
            {
                if (db_object != null && db_object.hasNotification)
                {
                    CosmeticNotification.SetActive(true);
                }
            }
            else if (type == Type.item)
            {
                if (item != null && item.hasNotification)
                {
                    CosmeticNotification.SetActive(true);
                }
            }
        }
        catch { }
    }
}
