// Stand-in for the engine's UI, event, video and serialization modules, not the modules: the
// members that the project calls. Nothing is drawn and no video is decoded.
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new();

        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke() => new List<UnityAction>(m_Calls).ForEach(call => call());
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; internal set; }

        private void Awake() => current = this;
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.currentSelectedGameObject = gameObject;
            }
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class RawImage : Component
    {
        public Texture texture;
        public Material material;
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { Url }

    public enum VideoAspectRatio { Stretch }

    public class VideoPlayer : Component
    {
        public VideoSource source;
        public string url;
        public bool isLooping;
        public VideoAspectRatio aspectRatio;
        public bool playOnAwake = true;
        public RenderTexture targetTexture;

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Preparing finishes at once here and succeeds only when url names an existing file, and
        /// Play does nothing until then; Unity prepares asynchronously, and its Play prepares first
        /// when needed.
        /// </summary>
        public void Prepare() => isPrepared = File.Exists(url);
        public void Play() => isPlaying = isPrepared;
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { }
}
