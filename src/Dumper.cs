/*
 * Lets the player tilt a dumper's arm and body with two input axes, and counts rocks that land in
 * its trigger. Each tagged object that enters is retagged so it is counted once. When the count
 * reaches the number of children under items, one of two things happens. Either the level ends
 * after a five-second end-camera shot, by raising the shared level-complete event, or the next
 * destination object is switched on.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class Dumper : MonoBehaviour
{
    public Transform arm;
    public Transform body;
    public float angle_ArmMax;
    public float angle_ArmMin = -90.0f;
    public float angle_bodyMax;
    public float angle_bodyMin = -80f;

    public Transform items;
    public bool dropItems = true;
    public string dropableTag = "Rock";

    public bool endLevelAfterDrop = true;
    public GameObject endCamera;
    public GameObject[] nextDestination;
    public GameObject dumperControls;

    int itemCount = 0;
    int destCount = 0;

    void Update()
    {
        //ARM
        float horizontal_Arm = CrossPlatformInputManager.GetAxis("Horizontal1");
        RotateX(arm, horizontal_Arm, angle_ArmMax, angle_ArmMin);

        //BODY
        float vertical_Body = CrossPlatformInputManager.GetAxis("Vertical1");
        RotateX(body, vertical_Body, angle_bodyMax, angle_bodyMin);
    }

    #region Control  

    /// <summary>
    /// Reads the angle as 0–360, shifts it to a signed range, adds the axis value as this frame's
    /// degrees and clamps it; e.g. 350 becomes -10, plus 0.5 gives -9.5, which is inside -90..max.
    /// Y and Z are forced to 0.
    /// </summary>
    private void RotateX(Transform arm, float rot, float maxAngle, float minAngle)
    {
        float angle = arm.localEulerAngles.x;
        angle = angle > 180.0f ? angle - 360.0f : angle;
        arm.localEulerAngles = new Vector3(Mathf.Clamp(angle + rot, minAngle, maxAngle), 0, 0);
    }
    private void RotateY(Transform arm, float rot, float maxAngle, float minAngle)
    {
        float angle = arm.localEulerAngles.y;
        angle = angle > 180.0f ? angle - 360.0f : angle;
        arm.localEulerAngles = new Vector3(0, Mathf.Clamp(angle + rot, minAngle, maxAngle), 0);
    }

    #endregion

    #region Drop Tracker

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == dropableTag)
        {
            // Retagging stops the same rock from being counted again if it leaves and re-enters
            // the trigger.
            other.gameObject.tag = "Untagged";
            itemCount++;
            if (itemCount >= items.childCount)
            {
                if (endLevelAfterDrop)
                    StartCoroutine(LevelEndCoroutine());
                else
                {
                    if (nextDestination.Length > 0)               //Drop at Multiple location
                    {
                        GetComponent<Rigidbody>().isKinematic = false;
                        nextDestination[destCount].SetActive(true);
                        destCount++;
                        // The index is held at the last entry, so once every destination has been
                        // used, later completions reactivate the final one.
                        if (destCount >= nextDestination.Length)
                        {
                            destCount = nextDestination.Length - 1;
                        }
                        
                    }
                }
                items.parent = null;
            }
        }
    }

    #endregion

    #region LevelEnd

    IEnumerator LevelEndCoroutine()
    {
        endCamera.SetActive(true);
        endCamera.GetComponent<Animator>().enabled = true;
        // WaitForSeconds uses scaled time, and the complete event it leads to sets timeScale to 0.
        yield return new WaitForSeconds(5);
        EventManager.Instance.LevelCompleteEvent();
    }

    #endregion
}
