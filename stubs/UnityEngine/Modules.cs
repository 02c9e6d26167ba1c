/*
 * Stand-in for Unity's UI, events, timeline and scene-management modules, not Unity itself: UI
 * elements keep their text, fill and state, a button's onClick calls its listeners, and scenes
 * load by build index through the Engine at the end of the frame.
 */
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        private float fill = 1;
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0, 1); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Plays no timeline: it holds the duration that the scene gives it.</summary>
    public class PlayableDirector : Behaviour
    {
        public double duration;

        public void Stop()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        /// <summary>Progress rises over three frames and holds at 0.9 until activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.loading = new AsyncOperation { buildIndex = sceneBuildIndex };
            return Engine.loading;
        }
    }
}
