/*
 * Lets other components or animation events trigger the shared AudioHelper row sound.
 */
using Helpers;
using UnityEngine;

namespace Boats
{
    public class RowingMusic : MonoBehaviour
    {
        public void PlayRowSound()
        {
            AudioHelper.Instance.PlayRowSound();
        }
    }
}
