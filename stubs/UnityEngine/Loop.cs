// Stand-in for the Unity engine (not Unity itself): the frame loop, time, scenes and sphere-trigger physics.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>For the host: runs the engine one frame at a time.</summary>
    public static class PlayerLoop
    {
        const float fixedStep = 0.02f;
        static float fixedTime;

        /// <summary>Runs one frame that lasts realSeconds of real time.</summary>
        public static void RunFrame(float realSeconds)
        {
            if (Engine.pendingScene >= 0) Engine.LoadNow(Engine.pendingScene);
            Time.frameCount++;
            Time.realtimeSinceStartup += realSeconds;
            var delta = Time.deltaTime = realSeconds * Time.timeScale;
            Time.time += delta;
            foreach (var mb in Engine.behaviours.ToArray())
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Engine.Send(mb, "Start");
                }
            for (fixedTime += delta; fixedTime >= fixedStep; fixedTime -= fixedStep)
            {
                Time.deltaTime = fixedStep;
                Engine.Broadcast("FixedUpdate");
                Engine.PhysicsStep(fixedStep);
            }
            Time.deltaTime = delta;
            Engine.Broadcast("Update");
            foreach (var c in Engine.coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready) c.Step();
            }
            Engine.coroutines.RemoveAll(c => c.done);
            Engine.Broadcast("LateUpdate");
            var dueNow = Engine.pendingDestroy.Where(p => p.due <= Time.time).ToArray();
            Engine.pendingDestroy.RemoveAll(p => p.due <= Time.time);
            foreach (var (obj, _) in dueNow) Engine.DestroyNow(obj);
            Engine.objects.RemoveAll(go => go.destroyed);
            Engine.behaviours.RemoveAll(mb => mb.destroyed);
        }
    }

    internal static partial class Engine
    {
        internal static int pendingScene = -1, activeScene = -1;
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.live && mb.started) Send(mb, message, args);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is MonoBehaviour mb)
            {
                if (mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            obj.destroyed = true;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene and wakes it.</summary>
        internal static void LoadNow(int index)
        {
            pendingScene = -1;
            foreach (var go in objects.Where(go => go.transform.parent == null && !go.kept).ToArray())
                DestroyNow(go);
            objects.RemoveAll(go => go.destroyed || !go.inScene);
            behaviours.RemoveAll(mb => mb.destroyed || !mb.gameObject.inScene);
            pendingDestroy.RemoveAll(p => p.obj.destroyed);
            contacts.Clear();
            activeScene = index;
            building = true;
            try
            {
                SceneManager.buildList[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (var go in objects.ToArray())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    mb.Refresh();
        }

        /// <summary>
        /// Moves and turns each Rigidbody, then sends OnTriggerEnter to both objects when a Rigidbody's
        /// collider comes to overlap another active collider.
        /// </summary>
        internal static void PhysicsStep(float dt)
        {
            var live = objects.Where(go => go.activeInHierarchy && go.inScene && !go.destroyed).ToArray();
            var colliders = live.SelectMany(go => go.components.OfType<SphereCollider>()).ToArray();
            foreach (var rb in live.SelectMany(go => go.components.OfType<Rigidbody>()).ToArray())
            {
                var t = rb.transform;
                // This Rigidbody moves only by its velocity. Unity also applies gravity by
                // default.
                t.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 0)
                    t.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * 57.29578f, rb.angularVelocity) * t.rotation;
                foreach (var own in rb.gameObject.components.OfType<SphereCollider>())
                    foreach (var other in colliders.Where(c => c.gameObject != rb.gameObject))
                    {
                        // Only sphere colliders meet here, and OnTriggerEnter is sent without an
                        // isTrigger check. There are no exit or stay messages. Unity handles every
                        // collider shape and sends OnTriggerEnter only when one collider is a
                        // trigger.
                        bool touching = Vector3.Distance(own.transform.position, other.transform.position) < own.radius + other.radius;
                        if (!touching) contacts.Remove((own, other));
                        else if (contacts.Add((own, other)))
                        {
                            foreach (var mb in own.gameObject.components.OfType<MonoBehaviour>().Where(m => m.live).ToArray())
                                Send(mb, "OnTriggerEnter", other);
                            foreach (var mb in other.gameObject.components.OfType<MonoBehaviour>().Where(m => m.live).ToArray())
                                Send(mb, "OnTriggerEnter", own);
                        }
                    }
            }
        }
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second.</summary>
        public Vector3 angularVelocity;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The build list: each scene's name and the method that creates its objects.</summary>
        public static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();

        public static int sceneCountInBuildSettings => buildList.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        /// <summary>
        /// This loads the scene at once. Unity's LoadScene completes on the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadNow(sceneBuildIndex);
        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName));
        static int IndexOf(string sceneName) => buildList.FindIndex(s => s.name == sceneName);
    }
}
