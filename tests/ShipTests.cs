using UnityEngine;
using Xunit;

public class ShipTests : EngineTest
{
	[Fact]
	public void AsteroidSpinsSpeedDegreesPerSecondAboutY()
	{
		Asteroid asteroid = new GameObject("Asteroid").AddComponent<Asteroid>();
		asteroid.startWithRandomRotation = false;
		asteroid.speed = 90f;
		Run(50);
		Assert.True(Vector3.Distance(Vector3.right, asteroid.transform.forward) < 0.04f);
	}
}
