/*
 * Turns the object about local Y from MixMaxRotation.x toward MixMaxRotation.y degrees, restarting
 * from x on each enable.
 */
using UnityEngine;

namespace Frog
{

public class ObjectRotator : MonoBehaviour {
	
	public float RotationSpeed = 1f;
	public Vector2 MixMaxRotation = new Vector2(-12, 15);
	private float _currNormRot;

	private void OnEnable()
	{
		_currNormRot = 0;
	}

	private void Update ()
	{
		transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(MixMaxRotation.x, MixMaxRotation.y, _currNormRot), 0);
		// Lerp clamps at 1, so after 1/RotationSpeed seconds the angle holds at y.
		_currNormRot += RotationSpeed * Time.deltaTime;
	}

}
}
