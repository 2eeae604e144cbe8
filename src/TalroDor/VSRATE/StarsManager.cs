/*
 * Star rating row. Awake hides every star; a click makes the stars up to the clicked zero-based
 * index opaque and the rest transparent, then raises onNewratingEvent with that index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.VSRATE
{
    public class StarsManager : MonoBehaviour
    {

        public GameObject[] stars;

        public delegate void OnNewratingEventHandler(int index);
        public static event OnNewratingEventHandler onNewratingEvent;

        void Awake()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0);
            }
        }

        public void OnClicked(int num)
        {
            // num must be below stars.Length. Example: with 5 stars and num 2, stars 0 to 2 show,
            // stars 3 and 4 hide, and the event receives 2.
            for (int i = 0; i <= num; i++)
            {
                SetColorAlpha(stars[i], 1);
            }
            for (int i = num + 1; i < stars.Length; i++){SetColorAlpha(stars[i], 0);}

            if (onNewratingEvent != null){ onNewratingEvent(num);}
        }

        /// <summary>
        /// Every star object needs an Image component; only its alpha changes.
        /// </summary>
        void SetColorAlpha(GameObject obj, float alpha)
        {
            Color tempColor = obj.GetComponent<Image>().color;
            tempColor.a = alpha;
            obj.GetComponent<Image>().color = tempColor;
        }
    }
}
