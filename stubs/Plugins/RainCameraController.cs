// Stand-in of the rain camera effect (RainCameraController): remembers whether rain plays.
using UnityEngine;

public class RainCameraController : MonoBehaviour
{
    public bool IsPlaying { get; private set; }

    /// <summary>
    /// Clears the drops on screen, which stops the rain until it plays again.
    /// </summary>
    public void Refresh()
    {
        IsPlaying = false;
    }

    public void Play()
    {
        IsPlaying = true;
    }

    public void Stop()
    {
        IsPlaying = false;
    }
}
