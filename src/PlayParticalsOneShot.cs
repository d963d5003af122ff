/*
 * Plays every configured particle system each time the FloatingObject on this same object raises
 * OnDiving, subscribing while enabled and unsubscribing on disable.
 */
using TestScene;
using UnityEngine;
using WaterBuoyancy;

public class PlayParticalsOneShot : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] _particals;

    private void OnEnable()
    {
        gameObject.GetComponent<FloatingObject>().OnDiving += PlayParticals;
    }

    private void OnDisable()
    {
        gameObject.GetComponent<FloatingObject>().OnDiving -= PlayParticals;
    }

    public void PlayParticals()
    {
        foreach (ParticleSystem part in _particals)
        {
            part.Play();
        }
    }
}
