/*
 * Click handler that hides the rate-us windows through RateUsManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class ButtonClose : MonoBehaviour {
    	public void OnClickedClose()
        {
    		RateUsManager.HideRateUsWindows ();
    	}
    }
}
