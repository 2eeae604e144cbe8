/*
 * Shows a reward label and, when pressed, asks GMHZ_Show to play an incentivized ad. Every live
 * button subscribed to the static IncentivizedComplited event adds its own reward in gold when
 * that event fires. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TaltaTro
{
    public class EarnButton : MonoBehaviour
    {

        public Text rewardText;
        public int reward;

        void Start()
        {
            rewardText.text = "Earn +" + reward;
            GMHZ_Show.IncentivizedComplited += GiveReward;
        }

        public void EarnButtonHandler()
        {
            GMHZ_Show.Instance.ShowIncentivized();
        }

        void GiveReward()
        {
            StaticData.AddGold(reward);
        }

        void OnDisable()
        {
        }

        void OnDestroy()
        {
            // Removing the handler stops the static event from calling into a destroyed button.
            GMHZ_Show.IncentivizedComplited -= GiveReward;
        }
    }
}
