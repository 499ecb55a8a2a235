/*
 * Runs one ship. Each frame it feeds ShipInput values to ShipPhysics and updates HUD fills and
 * thruster volume. Collision and particle hits go through a shield-then-health damage routine. The
 * ShipSync.isMine flag splits the behaviour: only the owning instance handles input, collision and
 * particle damage, and the HUD, and it sends health and weapon state as SteamTransfer packets.
 * Start caches the components that Update and the collision handlers use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ShipPhysics))]
[RequireComponent(typeof(ShipInput))]
public class Ship : MonoBehaviour
{
    private ShipInput input;
    private ShipPhysics physics;
    private Rigidbody body;

    public Image speedImage;
    public Image throttleImage;
    public Image healthImage;
    public Image shieldImage;

    public Transform shipModelParent;

    Vector3 spawn;

    public AudioSource thrusterSource, bumpSource;

    public float health = 100f, maxHealth = 100f;
    public float shield = 100f, maxShield = 100f;

    public float maxSpeed = 100f;
    public float breakMultiplier = 2f;
    public float throttleSpeed = 0.5f;

    /// <summary>
    /// The own ship (sync.isMine) becomes PlayerShip when it runs Start.
    /// </summary>
    private static Ship playerShip;
    ShipSync sync;


    List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();

    public static Ship PlayerShip { get { return playerShip; } }
    public bool UsingMouseInput { get { return input.useMouseInput; } }
    public Vector3 Velocity { get { return physics.Rigidbody.velocity; } }
    public float Throttle { get { return input.throttle; } }

    // Start is called before the first frame update
    void Start()
    {
        spawn = transform.position;
        health = maxHealth;
        shield = maxShield;
        body = GetComponent<Rigidbody>();
        input = GetComponent<ShipInput>();
        physics = GetComponent<ShipPhysics>();
        sync = GetComponent<ShipSync>();

        // When several owned ships start, the last one to run Start becomes PlayerShip.
        if (sync.isMine) playerShip = this;
    }

    public void updateCanvasItems()
    {
        // Each named object must exist in the scene, because GameObject.Find returns null
        // otherwise and GetComponent then throws.
        speedImage = GameObject.Find("SpeedFill").GetComponent<Image>();
        throttleImage = GameObject.Find("ThrottleFill").GetComponent<Image>();
        healthImage = GameObject.Find("HealthFill").GetComponent<Image>();
        shieldImage = GameObject.Find("ShieldFill").GetComponent<Image>();
    }



    void OnCollisionEnter(Collision collision)
    {
        if (!sync.isMine) return;
        bumpSource.Play();
        ContactPoint highestAngleContactPoint = new ContactPoint();
        float highestAngle = float.MinValue;

        foreach (ContactPoint contact in collision.contacts)
        {
            //From 0 to 180, so hitting a wall at 90 > x
            float contactAngle = Vector3.Angle(body.velocity, -contact.normal);

            if (contactAngle > highestAngle)
            {
                highestAngleContactPoint = contact;
                highestAngle = contactAngle;
            }
        }

        // The angle between the velocity and its reflection is 180 minus twice the contact angle.
        // A head-on hit (0) gives 180, which is lethal. A contact angle of 70 gives 40, so the
        // ship bounces and takes damage equal to its new speed.
        float realContactAngle = Vector3.Angle(body.velocity, Vector3.Reflect(body.velocity.normalized, -highestAngleContactPoint.normal));
        if (realContactAngle > 60)
        {
            doDamage(float.MaxValue);
        }
        else
        {
            body.velocity = Vector3.Reflect(body.velocity, -highestAngleContactPoint.normal);
            if (!doDamage(body.velocity.magnitude)) return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!sync.isMine) return;
        if (throttleImage != null) throttleImage.fillAmount = input.throttle;
        if (speedImage != null) speedImage.fillAmount = body.velocity.magnitude / maxSpeed;

        thrusterSource.volume = input.throttle * 0.1f;

        // Forward thrust is the throttle times maxSpeed / 50: with the default of 100, a throttle
        // of 1 gives 2.
        physics.SetPhysicsInput(new Vector3(input.strafe, 0f, input.throttle * (maxSpeed / 50f)), new Vector3(input.pitch, input.yaw, input.roll));

        if (Input.GetButtonDown("Fire1"))
        {
            startShooting(false);
        }

        if (Input.GetButtonUp("Fire1"))
        {
            stopShooting(false);

        }
    }

    public bool doDamage(float damage)
    {
        float healthDamage = damage;
        // The shield absorbs damage first. With shield 30 and damage 50, the shield drops to 0 and
        // health loses 20. Damage of 10 only lowers the shield to 20.
        if (shield > 0)
        {
            healthDamage -= shield;
            shield -= damage;
            if (shield < 0) shield = 0;
        }

        if (health > 0 && healthDamage > 0)
        {
            health -= healthDamage;
        }

        bool isAlive = true;
        // On death the ship returns to its Start position with full health and shield refilled,
        // and the method returns false.
        if (health <= 0)
        {
            transform.position = spawn;
            health = maxHealth;
            shield = maxShield;

            isAlive = false;
        }

        if (healthImage != null) healthImage.fillAmount = health / maxHealth;
        if (shieldImage != null) shieldImage.fillAmount = shield / maxShield;
        // Health and shield are sent on every call, after any respawn refill.
        SteamTransfer.sendPacket(new Packet(PacketType.ShipHealth, sync.owner, health, shield), false);
        return isAlive;
    }

    public void startShooting(bool secondary)
    {
        foreach (ShipWeapon weapon in GetComponentsInChildren<ShipWeapon>())
        {
            if (weapon.secondary == secondary)
            {
                weapon.GetComponentInChildren<WeaponSound>().Play();
            }
        }

        // The sound plays on any instance, but only the owner announces the weapon state.
        if (sync.isMine)
        {
            SteamTransfer.sendPacket(
            new Packet(
            PacketType.ShipWeaponStatus, sync.owner, true, secondary),
            false);
        }
    }

    public void stopShooting(bool secondary)
    {
        foreach (ShipWeapon weapon in GetComponentsInChildren<ShipWeapon>())
        {
            if (weapon.secondary == secondary)
            {
                weapon.GetComponentInChildren<WeaponSound>().Stop();
            }
        }

        if (sync.isMine)
        {
            SteamTransfer.sendPacket(
            new Packet(
            PacketType.ShipWeaponStatus, sync.owner, false, secondary),
            false);
        }
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = 1;
        // Damage equals the number of particle collision events with this object, or 1 when other
        // is null.
        if (other != null) numCollisionEvents = other.GetComponent<ParticleSystem>().GetCollisionEvents(gameObject, collisionEvents);
        if (sync.isMine)
        {
            doDamage(numCollisionEvents);
        }
    }
}
