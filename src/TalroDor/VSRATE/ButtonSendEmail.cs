/*
 * Click handler that asks RateUsManager to send the feedback email.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE {
    public class ButtonSendEmail : MonoBehaviour
    {
        public void OnClikedSendEmail()
        {
            RateUsManager.SendEmail();
        }
    }
}
