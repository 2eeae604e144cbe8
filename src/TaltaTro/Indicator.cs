using UnityEngine;
using UnityEngine.UI;

namespace TaltaTro
{
    /// <summary>
    /// The HP and hunger bars: Value (0 to 1) is shown as the x scale of fill, and fill turns panicColor while Panic is on.
    /// </summary>
    public class Indicator : MonoBehaviour
    {
        public Image fill;
        public Color normalColor = Color.white;
        public Color panicColor = Color.red;

        private float value = 1;
        private bool panic;

        public float Value
        {
            get { return value; }
            set
            {
                this.value = value;
                fill.transform.localScale = new Vector3(value, 1, 1);
            }
        }

        public bool Panic
        {
            get { return panic; }
            set
            {
                panic = value;
                fill.color = panic ? panicColor : normalColor;
            }
        }
    }
}
