/*
 * Stores one tutorial step's settings, packing the arrow's anchored position and its z rotation
 * into arrow_value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaltaTro
{
    [Serializable]
    public class TutorialStep
    {
        /// <summary>
        /// The x and y of arrow_value are the anchored position; z is the rotation, exposed as a
        /// Euler z angle below.
        /// </summary>
        public Vector2 ArrowPosition { get { return new Vector2(arrow_value.x, arrow_value.y); } }

        public Vector3 ArrowRotation { get { return new Vector3(0, 0, arrow_value.z); } }

        public string message;
        public bool show_arrow;
        public Vector3 arrow_value;
        public Vector2 popup_position;
        public RectTransform refered_object;
        [SerializeField]
        public List<ActivateObject> ActivateObjects;

        /// <summary>
        /// Copies every field. ActivateObjects becomes a new list, so adding or removing entries on
        /// the copy leaves the original's list alone. The source list must not be null, because the
        /// List constructor rejects null.
        /// </summary>
        public TutorialStep(TutorialStep OriginalStep)
        {
            this.message = string.Empty;
            this.show_arrow = true;
            this.arrow_value = new Vector3();
            this.ActivateObjects = new List<ActivateObject>() { new ActivateObject() };
            this.message = OriginalStep.message;
            this.show_arrow = OriginalStep.show_arrow;
            this.arrow_value = OriginalStep.arrow_value;
            this.popup_position = OriginalStep.popup_position;
            this.refered_object = OriginalStep.refered_object;
            this.ActivateObjects = new List<ActivateObject>(OriginalStep.ActivateObjects);
        }

        public TutorialStep(string message)
        {
            this.message = string.Empty;
            this.show_arrow = true;
            this.arrow_value = new Vector3();
            // A new step starts with the arrow shown, a zero arrow value and one blank
            // ActivateObject entry.
            this.ActivateObjects = new List<ActivateObject>() { new ActivateObject() };
            this.message = message;
        }

        public override string ToString()
        {
            return string.Format("Arrox [{0}]{1}", (show_arrow ? "X" : " "), arrow_value);
        }
    }
}
