/*
 * A flow that pulls boats toward its centre with a force that fades linearly to zero at the
 * capsule's scaled radius, while spinning its sprite transforms every frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Water
{
	public class Whirlpool : Flow
	{
		public List<Transform> spriteObj;
		public float rotateSpeed;


		private CapsuleCollider _collider;
		private float _radius;

		// Use this for initialization
		private void Start()
		{
			_collider = GetComponent<CapsuleCollider>();
			var lossyScale = transform.lossyScale.x;
			if (lossyScale < transform.lossyScale.y)
				lossyScale = transform.lossyScale.y;
			if (lossyScale < transform.lossyScale.z)
				lossyScale = transform.lossyScale.z;
			// Uses the largest lossyScale axis as the factor; for example, collider radius 2 with
			// scale (1, 3, 2) gives _radius 6.
			_radius = _collider.radius * lossyScale;
			Debug.Log("Lossy scale = " + lossyScale);
		}

		// Update is called once per frame
		private void Update()
		{
			for (int i = 0; i < spriteObj.Count; i++)
			{
				spriteObj[i].Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
			}
		}


		protected override void FlowBoat()
		{
			if (Time.timeScale == 0)
				return;
			foreach (var boatsRigidbody in BoatsRigidbody)
			{
				var dist = Vector3.Distance(boatsRigidbody.position, transform.position);
				if (dist >= _radius)
					continue;
				// The factor is 1 at the centre and 0 at the edge; at dist 3 with radius 6 it is
				// 0.5.
				var distScale = Mathf.Lerp(1f, 0f, dist / _radius);
				boatsRigidbody.AddForce((transform.position - boatsRigidbody.position).normalized * FlowStrenght *
				                        distScale);
			}
		}
	}
}
