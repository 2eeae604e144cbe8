/*
 * Awake stores the last-woken instance in a static field, so the static methods can reach that
 * object's inspector-set window object, store address and support address. Showing, hiding and the
 * visibility check all work on the active flag of that one window object.
 */
using UnityEngine;

namespace TalroDor.VSRATE
{
    /// <summary>
    /// The rating windows, the store page and the support address. The button scripts reach it through its static methods.
    /// </summary>
    public class RateUsManager : MonoBehaviour
    {
        private static RateUsManager instance;

        public GameObject windows;
        public string storeURL;
        public string supportEmail;

        void Awake()
        {
            instance = this;
        }

        public static void ShowRateUs(bool show)
        {
            instance.windows.SetActive(show);
        }

        public static void HideRateUsWindows()
        {
            ShowRateUs(false);
        }

        public static bool RateUsIsVisible()
        {
            // activeSelf reads the object's own flag, so this stays true even while a parent of
            // the windows is inactive.
            return instance.windows.activeSelf;
        }

        public static void OpenRateUsURL()
        {
            Application.OpenURL(instance.storeURL);
        }

        public static void SendEmail()
        {
            Application.OpenURL("mailto:" + instance.supportEmail);
        }

        public void ShowForcedRateUsMessage(bool show)
        {
            ShowRateUs(show);
        }
    }
}
