/*
 * On click, flips the rating windows to the opposite of their current visibility. The label is
 * rewritten every frame from RateUsManager, so it also follows changes made elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class ButtonShowRatingWindows : MonoBehaviour
    {
        public Text text;

        void Update()
        {
            SetText();
        }

        public void OnClicked()
        {
            RateUsManager.ShowRateUs(!RateUsManager.RateUsIsVisible());
        }

        void SetText()
        {
            if (RateUsManager.RateUsIsVisible())
            {
                text.text = "Hide Rating Windows";
            }
            else
            {
                text.text = "Show Rating Windows";
            }
        }
    }
}
