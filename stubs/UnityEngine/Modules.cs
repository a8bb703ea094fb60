// Заменитель модулей движка Unity: SceneManagement (сцены без файлов), AI (NavMeshAgent идёт
// по прямой, без навмеша) и Rendering.PostProcessing (эффекты только хранят значения).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        // Компоненты на активных объектах сцены, по порядку создания
        internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        // Объекты текущей сцены уничтожаются; файлов сцен нет, так что новая сцена пуста
        public static void LoadScene(string sceneName)
        {
            // Unlike Unity, which finishes loading a scene in a later frame, this stub removes the
            // objects at once. Objects created right after the call stay in the new scene.
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            active.name = sceneName;
        }
    }
}

namespace UnityEngine.AI
{
    // Каждый кадр идёт к цели по прямой со скоростью speed
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        private Vector3? destination;

        public Vector3 velocity { get; private set; }
        public float remainingDistance => destination == null ? 0 : Vector3.Distance(destination.Value, transform.position);

        public bool SetDestination(Vector3 target)
        {
            // This stub always returns true without checking for a path, unlike Unity, which
            // returns false when no path can be requested.
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination == null)
            {
                return;
            }
            Vector3 way = destination.Value - transform.position;
            Vector3 step = way.magnitude <= speed * Time.deltaTime ? way : way.normalized * (speed * Time.deltaTime);
            transform.position = transform.position + step;
            velocity = step * (1f / Time.deltaTime);
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }

    public class PostProcessProfile : Object
    {
        readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            T effect = new T();
            settings.Add(effect);
            return effect;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }

    public abstract class PostProcessEffectSettings : Object
    {
    }

    public class FloatParameter
    {
        public float value;
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter contrast = new FloatParameter();
    }

    public class AutoExposure : PostProcessEffectSettings
    {
        public FloatParameter keyValue = new FloatParameter { value = 1f };
    }
}
