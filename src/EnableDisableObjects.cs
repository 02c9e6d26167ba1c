/*
 * Switches on one list of objects and switches off another, either when the component wakes or
 * when an object with the configured tag enters its trigger.
 */
using UnityEngine;

public class EnableDisableObjects : MonoBehaviour
{
    [SerializeField] private bool isTrigger;

    [SerializeField] private GameObject[] enableObjects;
    [SerializeField] private GameObject[] disableObjects;
    [SerializeField] private bool playOnAwake = true;

    [SerializeField] private string interactableTag="Player";

    private void Awake()
    {
        if (playOnAwake)
        {
            HandleObjects();
        }
    }

    public void HandleObjects()
    {
        EnableObjects(true);
        DisableObjects(true);
    }

    /// <summary>
    /// Passing false reverses the call: EnableObjects(false) hides the enable list and
    /// DisableObjects(false) shows the disable list.
    /// </summary>
    public void EnableObjects(bool enable)
    {
        foreach (GameObject obj in enableObjects)
        {
            obj.SetActive(enable);
        }
    }

    public void DisableObjects(bool disable)
    {
        foreach (GameObject obj in disableObjects)
        {
            obj.SetActive(!disable);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isTrigger && other.gameObject.tag== interactableTag)
        {
            HandleObjects();
        }
    }
}
