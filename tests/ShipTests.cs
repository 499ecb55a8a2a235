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
		// 50 frames of 0.02 s make one second, so at 90 degrees per second the forward (0, 0, 1)
		// turns about Y to (1, 0, 0), which is Vector3.right.
		Assert.True(Vector3.Distance(Vector3.right, asteroid.transform.forward) < 0.04f);
	}

	static GameObject Sphere(Vector3 position, float radius)
	{
		var sphere = new GameObject("Sphere");
		sphere.transform.position = position;
		sphere.AddComponent<SphereCollider>().radius = radius;
		return sphere;
	}

	[Fact]
	public void FighterTurnsTowardsItsTargetAndAwayFromWhatIsInItsPath()
	{
		Sphere(new Vector3(30f, 0f, 0f), 1f).AddComponent<Rigidbody>().gameObject.AddComponent<ShipController>();
		FighterAI fighter = new GameObject("Fighter").AddComponent<FighterAI>();
		Run(25);
		Assert.True(fighter.transform.forward.x > 0.1f);

		Engine.Reset();
		Sphere(new Vector3(30f, 0f, 0f), 1f).AddComponent<Rigidbody>().gameObject.AddComponent<ShipController>();
		// This obstacle sits just right of the straight path ahead, so the fighter now has to veer
		// towards negative x, and its turn stays level.
		Sphere(new Vector3(1.5f, 0f, 15f), 1f);
		fighter = new GameObject("Fighter").AddComponent<FighterAI>();
		Run(25);
		Assert.True(fighter.transform.forward.x < -0.01f);
		Assert.InRange(fighter.transform.forward.y, -0.001f, 0.001f);
	}

	[Fact]
	public void ShipDiesHeadOnAndBouncesOffAGraze()
	{
		Ship ship = Spawn(true);
		Run(1);
		// The sphere is 5 units ahead; at 20 units per second the ship covers 4 units in these 10
		// frames.
		Sphere(new Vector3(0f, 0f, 5f), 1f);
		ship.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 20f);
		Run(10);
		Assert.True(ship.transform.position.z < 2.5f);
		Assert.Equal(100f, ship.shield);
		Assert.True(ship.bumpSource.isPlaying);

		Engine.Reset();
		ship = Spawn(true);
		Run(1);
		// Moved 2.9 units to the side, the sphere is only grazed: the ship is knocked towards
		// negative x and loses shield but no health.
		Sphere(new Vector3(2.9f, 0f, 5f), 1f);
		ship.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 20f);
		Run(20);
		Assert.True(ship.GetComponent<Rigidbody>().velocity.x < -2f);
		Assert.InRange(ship.shield, 50f, 95f);
		Assert.Equal(100f, ship.health);
	}

	[Fact]
	public void SimulatedSyncShowsTheShipWhereItWasTickDelaySamplesAgo()
	{
		var source = new GameObject("Source");
		source.AddComponent<Rigidbody>().velocity = Vector3.right;
		SimulatedSync sync = source.AddComponent<SimulatedSync>();
		sync.TickDelay = 5;
		sync.syncTarget = new GameObject("Target").AddComponent<Ship>();
		sync.syncTarget.enabled = false;
		Run(150);
		// At 1 unit per second, ending 0.35 to 0.65 units behind means a lag of about half a
		// second for the 5 ticks.
		Assert.InRange(sync.syncTarget.transform.position.x, source.transform.position.x - 0.65f, source.transform.position.x - 0.35f);
	}

	[Fact]
	public void OwnShipFliesUnderTheThrottleKey()
	{
		Host();
		// Typing l in the lobby starts the match, after which Ship.PlayerShip holds the own ship.
		Engine.Type('l');
		Run(5);
		Ship ship = Ship.PlayerShip;
		for (int i = 0; i < 100; i++)
		{
			Engine.Type('w');
			Run(1);
		}
		Assert.True(ship.transform.position.z > 1f);
		string hud = GameObject.Find("SpeedUI").GetComponent<UnityEngine.UI.Text>().text;
		Assert.DoesNotContain("THR: 000", hud);
		Assert.DoesNotContain("SPD: 000", hud);
		Assert.True(ship.Throttle > 0f);
		Assert.Equal(ship.Throttle, GameObject.Find("ThrottleFill").GetComponent<UnityEngine.UI.Image>().fillAmount);
	}
}
