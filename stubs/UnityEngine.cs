// Stand-in for the Unity engine and TextMeshPro.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity with one list of behaviours run by RunFrame, which, unlike Unity, calls Start
    /// or Update on every behaviour whether or not its GameObject is active.
    /// </summary>
    public enum KeyCode { None, Return }

    public class SerializeField : Attribute { }

    public class Transform : List<GameObject> { }

    public class GameObject
    {
        internal List<MonoBehaviour> components = [];
        public bool activeSelf = true;
        public Transform transform = [];

        public T AddComponent<T>() where T : MonoBehaviour, new() => (T)MonoBehaviour.Enable(new T(), this);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only the flag changes here, while Unity would also send OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
    }

    public class MonoBehaviour
    {
        private static List<MonoBehaviour> behaviours = [];
        private static List<IEnumerator> coroutines = [];
        private bool started;
        public GameObject gameObject;

        internal static MonoBehaviour Enable(MonoBehaviour behaviour, GameObject gameObject)
        {
            (behaviour.gameObject = gameObject).components.Add(behaviour);
            behaviours.Add(behaviour);
            behaviour.Send("OnEnable");
            return behaviour;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject();
            // Unlike Unity, only the components are copied, shallowly, and no child objects are
            // copied.
            original.components.ForEach(component => Enable((MonoBehaviour)component.MemberwiseClone(), copy));
            parent.Add(copy);
            return copy;
        }

        public static void DontDestroyOnLoad(object target) { }

        public void StartCoroutine(IEnumerator routine) => coroutines.Add(routine);

        private void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);

        public static void RunFrame(KeyCode pressed = KeyCode.None)
        {
            Input.pressed = pressed;
            foreach (var behaviour in behaviours.ToArray())
            {
                behaviour.Send(behaviour.started ? "Update" : "Start");
                behaviour.started = true;
            }
            coroutines.RemoveAll(routine => !(routine.Current is WaitUntil wait && !wait.predicate()) && !routine.MoveNext());
        }
    }

    public static class Input
    {
        internal static KeyCode pressed;

        public static bool GetKeyDown(KeyCode key) => key == pressed;
    }

    public record WaitUntil(Func<bool> predicate);

    public static class GUIUtility
    {
        public static string systemCopyBuffer;
    }

    public class TextEditor
    {
        public string text;

        public void SelectAll() { }

        public void Copy() => GUIUtility.systemCopyBuffer = text;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static Action<string> sceneLoaded;

        public static void LoadScene(string sceneName) => sceneLoaded(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new();

        public void SetSelectedGameObject(GameObject selected) { }
    }
}

namespace UnityEngine.UI { }

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }

    public class TMP_InputField : TextMeshProUGUI { }
}
