/*
 * Reads the keyboard through IPlayerController using three keys chosen at construction. Left and
 * right report true on every frame their key is held, while jump reports true only on the frame
 * its key goes down.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class KeyboardController : IPlayerController
    {
        private KeyCode left;
        private KeyCode right;
        private KeyCode jump;

        public KeyboardController(KeyCode left, KeyCode right, KeyCode jump)
        {
            this.left = left;
            this.right = right;
            this.jump = jump;
        }

        public bool getLeft()
        {
            return Input.GetKey(left);
        }

        public bool getRight()
        {
            return Input.GetKey(right);
        }

        public bool getJump()
        {
            return Input.GetKeyDown(jump);
        }


    }
}
