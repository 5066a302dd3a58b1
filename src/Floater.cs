/*
 * Pushes the body up at an offset point each physics step, with force that fades from full at the
 * water level to zero at floatHeight above it.
 */
using UnityEngine;

public class Floater : MonoBehaviour
{
	// User inputs

	public float waterLevel;
	public float floatHeight;
	public Vector3 buoyancyCentreOffset;
	public float bounceDamp;
	

	void FixedUpdate()
	{
		Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
		// Example: waterLevel 0, floatHeight 2 and a point at y 1 give 0.5, so uplift is half of
		// gravity minus damping.
		float forceFactor = 1.0f - ((actionPoint.y - waterLevel) / floatHeight);
	
		if (forceFactor > 0.0f)
		{
			Vector3 uplift = -Physics.gravity * (forceFactor - rigidbody.velocity.y * bounceDamp);
			rigidbody.AddForceAtPosition(uplift, actionPoint);
		}

	}
}
