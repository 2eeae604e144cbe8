/*
 * Click handler that opens the rate-us URL through RateUsManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class ButtonRateUs : MonoBehaviour
    {

        public void OnClikedRateUs()
        {
            RateUsManager.OpenRateUsURL();
        }
    }
}
