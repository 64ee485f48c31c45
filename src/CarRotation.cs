/*
 * Spins the object about its vertical axis every frame while isRotation is set. clockWise picks
 * Vector3.up or Vector3.down as the axis. The angle is scaled by Time.deltaTime, so rotationSpeed
 * is in degrees per second: a value of 10 turns the object 10 degrees each second at any frame
 * rate.
 */
using UnityEngine;

public class CarRotation : MonoBehaviour {
    public float rotationSpeed = 10f;
    public bool clockWise;
    public bool isRotation = true;
    // car variables 
    public float carPrice;
    public float engineVal;
    public float maxEngVal;

    public float speedVal;
    public float maxsSeedVal;

    public float steerVal;
    public float maxSteerVal;

    public float brakeVal;
    public float maxBrakeVal;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (isRotation) {
            if (clockWise) {
                transform.Rotate(Vector3.up, Time.deltaTime * rotationSpeed);
            }
            if (!clockWise) {
                transform.Rotate(Vector3.down, Time.deltaTime * rotationSpeed);
            }
        }
    }
}
