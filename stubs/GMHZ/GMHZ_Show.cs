// Stand-in for the publisher's ad SDK entry point GMHZ_Show, not its code: there are no ads here; a rewarded
// ("incentivized") video counts as watched to the end at once.
using UnityEngine;

public class GMHZ_Show
{
    public static GMHZ_Show Instance { get; } = new GMHZ_Show();

    public static event System.Action IncentivizedComplited;

    public void ShowIncentivized()
    {
        Debug.Log("GMHZ_Show.ShowIncentivized");
        IncentivizedComplited?.Invoke();
    }
}
