// Stand-in for Unity: built-in components and assets (rendering, audio, animation, physics, navigation, camera) and scene loading; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Play is empty in this stub, so nothing is heard, unlike Unity, which starts the clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        public class AnimationEventEntry
        {
            public string trigger;
            public float delay;
            public string method;
        }

        [SerializeField] private List<AnimationEventEntry> events = new List<AnimationEventEntry>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Host only: calling `method` on this GameObject's components `delay` seconds after the trigger or bool (null: when the object starts).
        public void AddEvent(string triggerOrBool, float delay, string method)
        {
            events.Add(new AnimationEventEntry { trigger = triggerOrBool ?? "", delay = delay, method = method });
        }

        public void SetTrigger(string name) => Fire(name);
        /// <summary>
        /// ResetTrigger does nothing in this stub; in Unity it clears a trigger that is still set.
        /// </summary>
        public void ResetTrigger(string name) { }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            bools[name] = value;
            if (value && !was) Fire(name);
        }

        private void OnEnable() => Fire("");

        private void Fire(string name)
        {
            foreach (AnimationEventEntry e in events)
            {
                if (e.trigger == name) Engine.Schedule(this, e.delay, e.method);
            }
        }
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateUpAxis = true, updateRotation = true;
        private bool hasDestination;

        public Vector3 destination { get; private set; }

        /// <summary>
        /// This stub always returns true and moves straight toward the target at speed, ignoring
        /// any NavMesh, unlike Unity's agent, which follows a computed path.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        private void Update()
        {
            if (hasDestination) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.active?.name ?? "", buildIndex = Engine.active?.index ?? -1 };
        }

        public static void LoadScene(string sceneName) => Load(Engine.scenes.Find(s => s.name == sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Load(Engine.scenes.Find(s => s.index == sceneBuildIndex), sceneBuildIndex.ToString());

        private static void Load(Engine.SceneEntry s, string what)
        {
            if (s == null) Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.pendingLoad = s;
        }
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Transform Follow;
    }
}
