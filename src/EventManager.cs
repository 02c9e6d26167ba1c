/*
 * Keeps the first instance and destroys later copies, and lets code raise level-complete or
 * level-failed through it. The events are static, so listeners subscribe on the class, and
 * invocation is skipped when none are attached.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{
    public static EventManager Instance = null;

    public delegate void LevelCompleteAction();
    public static event LevelCompleteAction OnLevelComplete;

    public delegate void LevelFailedAction();
    public static event LevelFailedAction OnLevelFailed;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    #region Level
    public void LevelCompleteEvent()
    {
        OnLevelComplete?.Invoke();
    }

    public void LevelFailedEvent()
    {
        OnLevelFailed?.Invoke();
    }
    #endregion
}
