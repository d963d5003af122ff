/*
 * Maps the Vertical and Horizontal input axes each frame to animator parameters: a discrete state
 * integer on Animator and the raw axis values on BikeAnimator.
 */
using UnityEngine;

public class ForAnimationTest : MonoBehaviour
{

    public Animator Animator;
    public Animator BikeAnimator;
    

    private void Update()
    {

        float v = Input.GetAxis("Vertical");
        float h = Input.GetAxis("Horizontal");

        if (Animator != null)
        {
            Debug.Log("Update");
            // Both axes under 0.1 gives state 0; vertical only gives 1 when v > 0, otherwise 4;
            // horizontal only gives 2 when h > 0, otherwise 3.
            if (Mathf.Abs(h) < 0.1f && Mathf.Abs(v) < 0.1f)
            {
                Animator.SetInteger("state", 0);
            }
            else if (Mathf.Abs(h) < 0.1f)
            {
                if (v > 0)
                {
                    Animator.SetInteger("state", 1);
                }
                else
                {
                    Animator.SetInteger("state", 4);
                }
            }
            else if (Mathf.Abs(v) < 0.1f)
            {
                if (h > 0)
                {
                    Animator.SetInteger("state", 2);
                }
                else
                {
                    Animator.SetInteger("state", 3);
                }
            }
        }

        if (BikeAnimator != null)
        {
            BikeAnimator.SetFloat("Horizontal", h);
            BikeAnimator.SetFloat("Vertical", v);
        }


    }
}
