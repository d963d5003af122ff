/*
 * Passes an arrow click's value to the animator's integer parameter named state.
 */
using UI.Menu;
using UnityEngine;

namespace UI
{
    public class UpdateController : MonoBehaviour
    {
        public Animator animator;
        public void OnClickArrow(int i)
        {
            animator.SetInteger("state", i);
        }
    }
}
