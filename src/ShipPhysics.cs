using UnityEngine;

/// <summary>
/// Applies the ship's input to its body as force and torque in the ship's own axes.
/// </summary>
public class ShipPhysics : MonoBehaviour
{
	public Vector3 linearForce = new Vector3(10f, 10f, 10f);
	public Vector3 angularForce = new Vector3(1f, 1f, 1f);

	Vector3 appliedLinearForce = Vector3.zero;
	Vector3 appliedAngularForce = Vector3.zero;

	public Rigidbody Rigidbody { get; private set; }

	void Awake()
	{
		Rigidbody = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		Rigidbody.AddRelativeForce(appliedLinearForce);
		Rigidbody.AddRelativeTorque(appliedAngularForce);
	}

	public void SetPhysicsInput(Vector3 linearInput, Vector3 angularInput)
	{
		appliedLinearForce = Vector3.Scale(linearForce, linearInput);
		appliedAngularForce = Vector3.Scale(angularForce, angularInput);
	}
}
