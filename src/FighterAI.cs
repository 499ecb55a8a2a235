/*
 * Flies an object toward a ShipController while steering around obstacles. Each frame it first
 * looks for a target if it has none. Once it has one, it adjusts its rotation and then always
 * moves forward along its facing. Probe rays cast ahead build up a steering offset that persists
 * across frames. It turns straight at the target only when that offset is zero.
 */
using UnityEngine;

public class FighterAI : MonoBehaviour
{
    public Transform target = null;
    public Vector3 offset = Vector3.zero;

    public float movementSpeed = 10f;
    public float rotationSpeed = 0.5f;

    public float detectionDistance = 20f;


    public float rayCastStepsStart = 1f;
    public float rayCastSteps = 2.5f;
    public float rayCastOffset = 2.5f;

    Vector3 raycastOffset = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            GetBestEnemy();
        }
        else
        {
            Pathfinding();
            Move();
        }

    }


    void Turn()
    {
        Vector3 lookAtVector = (target.position - transform.position);

        Quaternion lookTarget = Quaternion.LookRotation(lookAtVector);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookTarget, rotationSpeed * Time.deltaTime);
    }
    void Move()
    {
        transform.position += transform.forward * movementSpeed * Time.deltaTime;
    }

    void Pathfinding()
    {
        RaycastHit hit;

        Vector3 previousOffset = Vector3.zero;
        // With the defaults (start 1, step 2.5, limit 2.5), the loop runs only at i = 1, so
        // localRayStep is 2.5 / 1 = 2.5. Probes farther out give smaller steps.
        for (float i = rayCastStepsStart; i < rayCastOffset; i += rayCastSteps)
        {
            
            float localRayStep = rayCastOffset / i;
            Vector3 localLeftOffset = transform.position - (transform.right * i);
            Vector3 localRightOffset = transform.position + (transform.right * i);
            Vector3 localUpOffset = transform.position + (transform.up* i);
            Vector3 localDownOffset = transform.position - (transform.up  * i);

            Debug.DrawRay(localLeftOffset, transform.forward * detectionDistance, Color.blue);
            Debug.DrawRay(localRightOffset, transform.forward * detectionDistance, Color.blue);
            Debug.DrawRay(localUpOffset, transform.forward * detectionDistance, Color.blue);
            Debug.DrawRay(localDownOffset, transform.forward * detectionDistance, Color.blue);


            // A left hit adds to the y (yaw) part of the offset and a right hit subtracts from it.
            // The left probe wins when both hit.
            if (Physics.Raycast(localLeftOffset, transform.forward, out hit, detectionDistance)) raycastOffset += Vector3.up * localRayStep;
            else if (Physics.Raycast(localRightOffset, transform.forward, out hit, detectionDistance)) raycastOffset += Vector3.down * localRayStep;

            // In the same way, an up hit adds to the x (pitch) part and a down hit subtracts from
            // it.
            if (Physics.Raycast(localUpOffset, transform.forward, out hit, detectionDistance)) raycastOffset += Vector3.right * localRayStep;
            else if (Physics.Raycast(localDownOffset, transform.forward, out hit, detectionDistance)) raycastOffset += Vector3.left * localRayStep;

        }
        Debug.Log(raycastOffset);
        // previousOffset is always zero, so this halves the accumulated offset each call: for
        // example, (0, 5, 0) becomes (0, 2.5, 0).
        raycastOffset = Vector3.MoveTowards(raycastOffset, previousOffset, Vector3.Distance(raycastOffset, previousOffset) / 2f);
        if (raycastOffset != Vector3.zero)
        {
            transform.Rotate(raycastOffset * rotationSpeed * 3 * Time.deltaTime);
        }
        else
        {
            Turn();
        }

    }

    void GetBestEnemy()
    {
        ShipController enemy = FindObjectOfType<ShipController>();
        // While no ShipController is found, target stays null and the fighter neither moves nor
        // turns, retrying every frame.
        if (enemy != null) target = enemy.transform;
    }
}
