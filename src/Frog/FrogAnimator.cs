/*
 * Fades in every renderer under FadeObjectsRoot each time the component is enabled. OnEnable
 * zeroes the _Fade property, then a coroutine waits StartDelay seconds and raises _Fade linearly
 * to 1 over FadeInTime.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Frog
{

    public class FrogAnimator : MonoBehaviour
    {


        public GameObject FadeObjectsRoot;
	    public float StartDelay = 2f;
	    public float FadeInTime = 2f;

        private Material[] _animatedMats;

        private void Awake()
        {
            // sharedMaterial is the material asset itself, so _Fade changes reach every other
            // renderer using it, and a material shared by several children is set once per child.
            _animatedMats = FadeObjectsRoot.GetComponentsInChildren<Renderer>().Select(t => t.sharedMaterial).ToArray();
        }

        private void OnEnable()
        {
            foreach(var mat in _animatedMats)
            {
                mat.SetFloat("_Fade", 0);
        
            }
            // Deactivating the GameObject stops this coroutine, so the next enable starts the fade
            // over from 0.
            StartCoroutine(Animate_Cor());
        }

        IEnumerator Animate_Cor()
        {
            yield return new WaitForSeconds(StartDelay);

	        float currTime = 0;
	        // normTime runs from 0 up to just under 1; the fade is set to 1 once the loop ends.
	        while (currTime <= FadeInTime)
	        {
		        // With FadeInTime 2, currTime 0.5 gives normTime 0.25.
		        float normTime = (currTime / FadeInTime);

		        foreach (var mat in _animatedMats)
		        {
			        mat.SetFloat("_Fade", normTime);
		        }

		        currTime += Time.deltaTime;

		        yield return null;
	        }
	        foreach (var mat in _animatedMats)
	        {
		        mat.SetFloat("_Fade", 1);
	        }
	        yield return null;
        }


        private void OnDisable()
        {
        }






    }

}
