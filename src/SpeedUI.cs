/*
 * Shows the player ship's throttle as a percent and its speed, both zero-padded, so a throttle of
 * 0.5 gives "THR: 050".
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedUI : MonoBehaviour
{
	Text text;
	void Awake()
	{
		text = GetComponent<Text>();
	}
	void Update()
	{
		if (text != null && Ship.PlayerShip != null)
		{
			text.text = string.Format("THR: {0}\nSPD: {1}", (Ship.PlayerShip.Throttle * 100).ToString("000"), Ship.PlayerShip.Velocity.magnitude.ToString("000"));
		}
	}
}
