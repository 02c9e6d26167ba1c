/*
 * Ends the level as complete, through the shared event, once a vehicle is parked.
 */
using UnityEngine;

public class ParkingManager : MonoBehaviour
{
    public void OnParking()
    {
        EventManager.Instance.LevelCompleteEvent();
    }
}
