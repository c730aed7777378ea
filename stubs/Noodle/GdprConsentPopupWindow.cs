// Stand-in for the Noodle SDK's GDPR consent popup: answers at once that tracking is not allowed.
using System;
using UnityEngine;

namespace Noodle.Gdpr.UI
{
    public static class GdprConsentPopupWindow
    {
        public static void ShowIfRequired(Action<bool> onConsentAnswered)
        {
            Debug.Log("[GdprConsentPopupWindow] Tracking not allowed.");
            if (onConsentAnswered != null)
            {
                onConsentAnswered(false);
            }
        }
    }
}
