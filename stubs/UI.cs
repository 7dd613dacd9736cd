// Stand-in for Unity's UI, EventSystems, SceneManagement and TextMeshPro's TMPro: plain components holding
// what the scripts set, and scene loading for the host. Not Unity's or TextMeshPro's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1f;
        public float value;
    }

    public class Image : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
        public TextAnchor alignment;
        public Font font;
        public int fontSize;
        public Color color;
    }

    public class CanvasScaler : Behaviour { }

    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class StandaloneInputModule : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static string[] scenesInBuild = new string[0]; // the host's build list, by build index
        public static Action<Scene> sceneLoaded;              // the host builds the scene that loaded
        public static Action sceneUnloading;                  // the host sees the old scene before it goes
        internal static Scene? loading;
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Takes effect at the end of the frame; the last call wins
        public static void LoadScene(int sceneBuildIndex)
        {
            loading = new Scene { name = scenesInBuild[sceneBuildIndex], buildIndex = sceneBuildIndex };
        }

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(scenesInBuild, sceneName));

        internal static void Load(Scene scene)
        {
            loading = null;
            active = scene;
            sceneLoaded?.Invoke(scene);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
