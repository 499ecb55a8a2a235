/*
 * Gives a delayed copy of this object's motion to another Ship. Every 1/UpdateRate seconds, Update
 * records this transform's position and rotation and copies the Rigidbody velocity to syncTarget.
 * The sample lists are trimmed to TickDelay entries. Once full, syncTarget is interpolated between
 * the two oldest samples, so it trails by about TickDelay/UpdateRate seconds: 50/10 gives 5
 * seconds. setIsMine switches the local camera and control components on or off.
 */
using Facepunch.Steamworks;
using System.Collections.Generic;
using UnityEngine;



public class SimulatedSync : MonoBehaviour {
    public ulong owner = 0;
    public bool isMine = false;

    public int UpdateRate = 10;

    Rigidbody body;

    public Ship syncTarget;
    Ship ship;
    /// <summary>
    /// Must be at least 2, because Update reads positions[1] once the count reaches this value.
    /// </summary>
    public int TickDelay = 50;
    private List<Vector3> positions = new List<Vector3>();
    private List<Quaternion> rotations = new List<Quaternion>();
    NetworkMovementSimulator simulator;

    float time_gone = 0.0f;

    void Awake() {
        body = GetComponent<Rigidbody>();
    }

    public void setIsMine(bool isMine) {
        this.isMine = isMine;
        GetComponentInChildren<Camera>().gameObject.SetActive(isMine);
        GetComponent<ShipInput>().enabled = isMine;
        GetComponent<ShipPhysics>().enabled = isMine;
        GetComponent<ShipController>().enabled = isMine;
    }

    void Update() {
        time_gone += Time.deltaTime;
        if (positions.Count >= TickDelay) {
            // The fraction is time_gone * UpdateRate, and Lerp clamps it to 0..1. At UpdateRate 10
            // and time_gone 0.05, it is 0.5, the midpoint of the two oldest samples.
            syncTarget.transform.position = Vector3.Lerp(positions[0], positions[1], time_gone / (1.0f / UpdateRate));
        }

        if (rotations.Count >= TickDelay) {
            syncTarget.transform.rotation = Quaternion.Slerp(rotations[0], rotations[1], time_gone / (1.0f / UpdateRate));
        }
        
        if (time_gone >= (1.0f / UpdateRate)) {
            positions.Add(transform.position);
            rotations.Add(transform.rotation);
            syncTarget.GetComponent<Rigidbody>().velocity = body.velocity;

            if (positions.Count > TickDelay)
                positions.RemoveAt(0);
            if (rotations.Count > TickDelay)
                rotations.RemoveAt(0);

            time_gone = 0.0f;
        }
    }

}
