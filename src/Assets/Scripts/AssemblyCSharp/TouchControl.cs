/*
 * Turns on-screen button presses into IPlayerController input by testing each touch against a
 * button's rectangle. Left and right count any touch over their button, while jump counts only
 * newly begun touches, so holding the jump button does not repeat.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class TouchControl : IPlayerController
    {
        private Button left;
        private Button right;
        private Button jump;

        public TouchControl(Button left, Button right, Button jump)
        {
            this.left = left;
            this.right = right;
            this.jump = jump;
        }

        /// <summary>
        /// Finds the buttons by the scene object names LeftButton, RightButton and JumpButton. Each
        /// must exist and carry a Button component.
        /// </summary>
        public TouchControl()
        {
            left = GameObject.Find("LeftButton").GetComponent<Button>();
            right = GameObject.Find("RightButton").GetComponent<Button>();
            jump = GameObject.Find("JumpButton").GetComponent<Button>();
        }

        private bool touchIsInRect(Button button, bool isRepeat)
        {
            RectTransform rectTransform = button.GetComponent<RectTransform>();
            // The local rect's corner and size are both passed through the RectTransform, and the
            // resulting rectangle is tested against each touch's raw position.
            Rect buttonRect = new Rect(rectTransform.TransformPoint(rectTransform.rect.position), rectTransform.TransformVector(rectTransform.rect.size));

            foreach (Touch touch in Input.touches)
            {
                if (buttonRect.Contains(touch.rawPosition))
                {
                    // With isRepeat false, any touch inside the rectangle counts. With isRepeat
                    // true, only a touch in its Began phase counts.
                    if (!isRepeat || touch.phase == TouchPhase.Began)
                        return true;
                }
            }

            return false;
        }

        public bool getLeft()
        {
            return this.touchIsInRect(this.left, false);
        }

        public bool getRight()
        {
            return this.touchIsInRect(this.right, false);
        }

        public bool getJump()
        {
            return this.touchIsInRect(this.jump, true);
        }
    }
}
