/*
 * Fails the level through the shared event as soon as an object tagged as the player enters this
 * trigger.
 */
using JetBrains.Annotations;
using UnityEngine;

public class NonGroundSurface : MonoBehaviour
{
    [SerializeField] private string playerTag = "Player";  
    private void OnTriggerEnter(Collider other)
    {
        
        if (other.gameObject.CompareTag(playerTag))
        {
            EventManager.Instance.LevelFailedEvent();
        }
        
    }
}
