/*
 * Drives an excavator's four joints from four cross-platform input axes, each clamped to a
 * symmetric angle range, and toggles tyre texture scrolling by vehicle speed. Any joint left
 * unassigned is skipped. Tyre components are switched only when the moving state changes, which
 * isRotating tracks, so they aren't re-enabled every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Excavator : MonoBehaviour
{
    public Transform lowerArm; //x
    public Transform middelArm; //x
    public Transform body; //y
    public Transform upperArm; //x
    public float angle_lowerArm;
    public float angle_middelArm;
    public float angle_body;
    public float angle_upperArm;

    public GameObject[] Tyres;
    RCC_CarControllerV3 carController;
    bool isRotating;

    private void Awake()
    {
        carController = GetComponent<RCC_CarControllerV3>();
    }
    void Update()
    {
        //ARM 1
        if (lowerArm)
        {
            float horizontal_lowerArm = CrossPlatformInputManager.GetAxis("Horizontal");
            RotateX(lowerArm, horizontal_lowerArm, angle_lowerArm);
        }

        //ARM 2
        if (middelArm)
        {
            float vertical_middelArm = CrossPlatformInputManager.GetAxis("Vertical");
            RotateX(middelArm, vertical_middelArm, angle_middelArm);
        }

        //BODY
        if (body)
        {
            float horizontal_body = CrossPlatformInputManager.GetAxis("Horizontal1");
            RotateY(body, horizontal_body, angle_body);
        }

        //BUCKET
        if (upperArm)
        {
            float vertical_upperArm = CrossPlatformInputManager.GetAxis("Vertical1");
            RotateX(upperArm, vertical_upperArm, angle_upperArm);
        }

        //Tyres
        if (carController != null && carController.speed > 1f)
        {
            if (!isRotating)
                RotateTyres(true);
        }
        else
        {
            if (isRotating)
                RotateTyres(false);
        }
    }

    /// <summary>
    /// Same signed-angle conversion but clamped to ±maxAngle: with maxAngle 45 and a current 30, an
    /// input of 20 gives 45. Setting only X zeroes any Y or Z rotation on that joint.
    /// </summary>
    private void RotateX(Transform arm, float rot, float maxAngle)
    {
        float angle = arm.localEulerAngles.x;
        angle = angle > 180.0f ? angle - 360.0f : angle;
        arm.localEulerAngles = new Vector3(Mathf.Clamp(angle + rot, -maxAngle, maxAngle), 0, 0);
    }
    private void RotateY(Transform arm, float rot, float maxAngle)
    {
        float angle = arm.localEulerAngles.y;
        angle = angle > 180.0f ? angle - 360.0f : angle;
        arm.localEulerAngles = new Vector3(0, Mathf.Clamp(angle + rot, -maxAngle, maxAngle), 0);
    }


    void RotateTyres(bool rotate)
    {
        isRotating = rotate;
        foreach (GameObject tyre in Tyres)
        {
            tyre.GetComponent<TextureOffsetChagne>().enabled = isRotating;
        }
    }
}
