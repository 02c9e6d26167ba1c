/*
 * When the player enters, hides the driving controls, shows the excavator controls and makes the
 * player's body kinematic so physics stops moving it.
 */
using UnityEngine;

public class ExcavatorDetector : MonoBehaviour
{
    public GameObject carControls;
    public GameObject excavatorControls;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            carControls.SetActive(false);
            excavatorControls.SetActive(true);
            col.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
