/*
 * Stand-in for the paid vehicle-physics package, not that package: a car controller whose speed
 * (km/h) is set by whatever drives the vehicle, here the player's drive command, and the settings
 * asset with its two steering flags.
 */
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}

public class RCC_Settings
{
    private static RCC_Settings instance;
    public static RCC_Settings Instance => instance ?? (instance = new RCC_Settings());

    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}
