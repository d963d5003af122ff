/*
 * Boat simulator variant that copies each state passed to SetAnimation onto an optional bike
 * Animator's integer parameter named state.
 */
using UnityEngine;

namespace Boats
{
  public class BikeSimulator:BoatSimulator
  {
    public Animator animatorBike;
    protected void Start()
    {
      base.Start();
    }

    protected override void SetAnimation(int state)
    {
      base.SetAnimation(state);
      if (animatorBike != null)
      {
        animatorBike.SetInteger("state", state);
      }
    }
  }
}
