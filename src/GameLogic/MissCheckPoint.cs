using EventOwn;

namespace GameLogic
{
    /// <summary>
    /// The trigger beside a gate's pass trigger, in the same group: a boat touching it first has
    /// missed the gate.
    /// </summary>
    public class MissCheckPoint : CheckPoint
    {
        protected override void TouchPoint()
        {
            PlayerEventManager.Instance.MissCheckPoint?.Invoke();
        }
    }
}
