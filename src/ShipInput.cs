using UnityEngine;

/// <summary>
/// Reads the pilot's controls each frame: W/S throttle, A/D yaw, R/F pitch, Q/E roll, Z/C strafe, or
/// the mouse's offset from the screen's centre for pitch and yaw.
/// </summary>
public class ShipInput : MonoBehaviour
{
	public bool useMouseInput = false;

	public float throttle = 0f;
	public float strafe = 0f;
	public float pitch = 0f;
	public float yaw = 0f;
	public float roll = 0f;

	Ship ship;

	void Start()
	{
		ship = GetComponent<Ship>();
	}

	void Update()
	{
		if (useMouseInput)
		{
			pitch = -Mathf.Clamp((Input.mousePosition.y - Screen.height / 2f) / (Screen.height / 2f), -1f, 1f);
			yaw = Mathf.Clamp((Input.mousePosition.x - Screen.width / 2f) / (Screen.width / 2f), -1f, 1f);
		}
		else
		{
			pitch = KeyAxis(KeyCode.F, KeyCode.R);
			yaw = Input.GetAxis("Horizontal");
		}
		roll = KeyAxis(KeyCode.Q, KeyCode.E);
		strafe = KeyAxis(KeyCode.C, KeyCode.Z);
		throttle = Mathf.Clamp01(throttle + Input.GetAxis("Vertical") * ship.throttleSpeed * Time.deltaTime);
	}

	float KeyAxis(KeyCode positive, KeyCode negative)
	{
		return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
	}
}
