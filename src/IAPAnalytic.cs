/*
 * Reports start, success or failure of the purchase named IAPname to AnalyticsTrigger.
 */
using UnityEngine;

public class IAPAnalytic : MonoBehaviour
{
    public string IAPname;

    public void StartIAP()
    {
        AnalyticsTrigger.StartIAP(IAPname);
    }

    public void SuccessIAP()
    {
        AnalyticsTrigger.SuccessIAP(IAPname);
    }

    public void FailIAP()
    {
        AnalyticsTrigger.FailIAP(IAPname);
    }
}
