/*
 * Walks the player through a list of tutorial steps while the game is paused. Each step shows a
 * message, an optional UI arrow and a popup position, and switches a set of objects on or off. A
 * step may lift one RectTransform out of its parent onto this panel so it can be clicked; the
 * private fields remember where it came from, so ShowStep and ClosePreviousStep must alternate.
 * Clicking either the clicker or the lifted button calls OnClick, which advances to the next step
 * and, after the last one, saves completion and resumes the game. The ContextMenu methods are
 * editor tools for building and positioning steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TaltaTro
{
    public class TutorialController : MonoBehaviour
    {
        public int step;
        public TutorialStep CurrentStep;
        public Text message;
        public RectTransform arrow;
        public RectTransform window;
        public Button clicker;
        public RectTransform popup;
        public List<TutorialStep> steps;

        /// <summary>
        /// Layout of the lifted object, saved by ShowStep and restored by ClosePreviousStep. These
        /// fields hold one step's data at a time.
        /// </summary>
        private RectTransform previous_parent;
        private Vector2 aMin;
        private Vector2 aMax;
        private Vector3 aPos;
        private int previous_sibling_index;

        /// <summary>
        /// Seventeen default texts, used only by InitMessages to rebuild steps.
        /// </summary>
        string[] messages = new string[] {"Welcome to the Blocky Farm Dog, now you are officially a blocky dog. Enjoy!",
                    "It’s easy to control your dog. Use the left joystick to move it left/right or forward/backward.",
                    "Use attack button to attack enemies. ",
                    "Use jump button to jump",
                    "Use speed button to run faster. This will speed up your dog for a moment.",
                    "You have health indicator, energy and hunger. Your dog needs to eat, if your hunger indicator is getting low your health will start to decrease. ",
                    "Health indicator is very important, if it’s getting low your dog feels bad, and will die if indicator will get to zero. ",
                    "Energy indicator is indicates how strong your dog now. If it gets low your dog will be weak and slow. Rest to refill it.",
                    "Mind the thirst indicator. You need to find water and drink to refill it. ",
                    "For completing missions you will get gold. You can spend gold to upgrade your dog.",
                    "Hit the dog icon to access main menu",
                    "Here you can check all of your parameters and your current mission.",
                    "You can also check your babies and companions here.",
                    "To make companions you must reach 5th level. To make babies you must reach 10th level.",
                    "In order to make companion or baby you need to find another dog and hit appropriate button.",
                    "Here you can also upgrade your dog. Earn gold and spend it for upgrades wisely.",
                    "Good luck!"};

        [ContextMenu("Init Messages And init Steps")]
        public void InitMessages()
        {
            // Replaces any configured steps, discarding their arrows, popups and referenced
            // objects.
            this.steps = new List<TutorialStep>();
            foreach (string item in messages)
            {
                TutorialStep step = new TutorialStep(item);
                this.steps.Add(step);
            }
        }
        [ContextMenu("Init Step")]
        public void InitStep()
        {
            CurrentStep = steps[0];
        }
        [ContextMenu("PrevStep")]
        public void PrevStep()
        {
            InitStep();
            ClosePreviousStep();
            step--;
            // The C# remainder keeps the sign. From step 0 with 17 steps, -1 % 17 is -1, and the
            // check below wraps it to 16.
            step %= steps.Count;
            if (step < 0)
            {
                step = steps.Count - 1;
            }
            ShowStep();
            // Editing works on a copy; SaveStep writes it back into steps.
            this.CurrentStep = new TutorialStep(steps[step]);
        }
        [ContextMenu("NextStep")]
        public void NextStep()
        {
            InitStep();
            ClosePreviousStep();
            step++;
            // Wraps forward: step 16 of 17 becomes 17 % 17 = 0.
            step %= steps.Count;
            ShowStep();
            this.CurrentStep = new TutorialStep(steps[step]);
        }
        [ContextMenu("SaveStep")]
        public void SaveStep()
        {
            // Packs the arrow's anchored x and y and its z rotation into one Vector3, which
            // TutorialStep.ArrowPosition and ArrowRotation read back. Example: an arrow at (120,
            // -40) turned 90 degrees is saved as (120, -40, 90).
            CurrentStep.arrow_value = new Vector3(arrow.anchoredPosition.x, arrow.anchoredPosition.y, arrow.transform.rotation.eulerAngles.z);
            if (popup)
            {
                CurrentStep.popup_position = popup.anchoredPosition;
            }
            steps[step] = this.CurrentStep;
            Debug.Log(this.CurrentStep);
        }
        [ContextMenu("AddActiveObjects")]
        public void AddActiveObjects()
        {
            if(CurrentStep.ActivateObjects == null)
            {
                CurrentStep.ActivateObjects = new List<ActivateObject>();
            }
            CurrentStep.ActivateObjects.Add(new ActivateObject());
        }

        void Start()
        {
            Show();
        }
        public void Show()
        {
            // A stored 1 means the tutorial already finished, so the panel hides without pausing
            // the game.
            if (StaticData.tutorialCompleted == 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                StaticData.currentGameState = StaticData.GameStates.GAMEPAUSED;
                gameObject.SetActive(true);
                // Showing always restarts from the first step; steps must not be empty.
                step = 0;
                Time.timeScale = 0;
                ShowStep();
            }
        }
        public void OnClick()
        {
            Debug.Log("STEP :" + this.step);
            // Must run before step changes, so the lifted object of the step being left is put
            // back.
            ClosePreviousStep();
            step++;
            // Past the last step: record completion, resume time and hand control back to the
            // joystick.
            if (step == this.steps.Count)
            {
                StaticData.tutorialCompleted = 1;
                StaticData.SaveStats();
                StaticData.currentGameState = StaticData.GameStates.GAMERUNNING;
                Time.timeScale = 1;
                GUIElements.Instance.guiOnScene.JoiStick.SetActive(true);
                gameObject.SetActive(false);
                this.window.gameObject.SetActive(false);
                return;
            }
            ShowStep();
        }
        void ShowStep()
        {
            TutorialStep current_step = steps[step];
            message.text = current_step.message;

            if (popup)
            {
                popup.anchoredPosition = current_step.popup_position;
            }

            arrow.gameObject.SetActive(current_step.show_arrow);
            if (current_step.show_arrow)
            {
                arrow.anchoredPosition = current_step.ArrowPosition;
                arrow.eulerAngles = current_step.ArrowRotation;
            }

            if (current_step.refered_object != null)
            {
                aMin = current_step.refered_object.anchorMin;
                aMax = current_step.refered_object.anchorMax;
                aPos = current_step.refered_object.anchoredPosition3D;
                previous_parent = current_step.refered_object.transform.parent as RectTransform;
                previous_sibling_index = current_step.refered_object.transform.GetSiblingIndex();
                // SetParent keeps the world position by default, which can change the anchor
                // values. Reapplying the saved position and anchors afterwards lays the object out
                // by its original values under the new parent.
                current_step.refered_object.transform.SetParent(this.transform);
                current_step.refered_object.anchoredPosition3D = aPos;
                current_step.refered_object.anchorMin = aMin;
                current_step.refered_object.anchorMax = aMax;
                Button button = current_step.refered_object.GetComponent<Button>();
                // The lifted button itself advances the tutorial, and the general clicker is
                // disabled meanwhile. The referenced object must carry a Button.
                button.onClick.AddListener(OnClick);
                clicker.enabled = false;
            }
            
            if(current_step.ActivateObjects != null && current_step.ActivateObjects.Count > 0)
            {
                foreach (ActivateObject obj in current_step.ActivateObjects)
                {
                    if (obj.Obj)
                    {
                        obj.Obj.SetActive(obj.ActiveSet);
                    }
                }
            }
        }
        void ClosePreviousStep()
        {
            TutorialStep current_step = steps[step];
            if (current_step.refered_object != null)
            {
                // Restoring the sibling index returns the object to its original draw order among
                // its siblings.
                current_step.refered_object.transform.SetParent(previous_parent);
                current_step.refered_object.transform.SetSiblingIndex(previous_sibling_index);
                current_step.refered_object.anchoredPosition3D = aPos;
                current_step.refered_object.anchorMin = aMin;
                current_step.refered_object.anchorMax = aMax;
                Button button = current_step.refered_object.GetComponent<Button>();
                // Removed here so the button stops advancing the tutorial once its step is over.
                button.onClick.RemoveListener(OnClick);
                clicker.enabled = true;
            }
        }
        [ContextMenu("initCurrentStep")]
        void initCurrentStep()
        {
            // Requires CurrentStep.ActivateObjects to be non-null; AddActiveObjects handles the
            // null case.
            this.CurrentStep.ActivateObjects.Add(new ActivateObject());
            this.CurrentStep.ActivateObjects.Add(new ActivateObject());
        }
    }
}
