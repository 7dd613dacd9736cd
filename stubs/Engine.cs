// Stand-in for Unity's player loop (not Unity's code): the host launches the first scene and runs frames.
// A frame: Start for new behaviours, 2D physics and trigger messages, Update, coroutines and invokes,
// then destroys and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time, repeatRate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        internal static List<GameObject> Live() => objects.Where(o => o.activeInHierarchy).ToList();
        internal static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().ToList();

        // Starts afresh at time 0 with the first scene of the build
        public static void Launch()
        {
            frame = 0;
            Time.time = 0f;
            Clear();
            SceneManager.Load(new Scene { name = SceneManager.scenesInBuild[0], buildIndex = 0 });
        }

        // One frame with the keys held; pressed: they went down in this frame
        public static void RunFrame(KeyCode[] keys, bool pressed)
        {
            Input.held = keys;
            Input.pressed = pressed ? keys : new KeyCode[0];
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Step();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.frame < frame && Time.time >= coroutine.resumeAt)
                {
                    Resume(coroutine);
                }
            }
            invokes.RemoveAll(i => !i.owner);
            foreach (Invocation invocation in invokes.Where(i => Time.time >= i.time).ToList())
            {
                invocation.time += invocation.repeatRate;
                Send(invocation.owner, invocation.method);
            }
            EndFrame();
            frame++;
            Time.time = frame * Time.deltaTime;
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        // A script's exception is printed and the frame goes on, as Unity logs it
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            try
            {
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException);
            }
        }

        static void Print(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine coroutine)
        {
            bool running = false;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Print(e);
            }
            if (!running)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.frame = frame;
            // Any yielded value other than WaitForSeconds resumes a frame later here, a nested
            // IEnumerator or Coroutine included; Unity waits for a nested coroutine to finish.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        // Bodies fall and move, landing on solid colliders that have no body; then triggers that start or stop overlapping
        static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider2D> colliders = Colliders();
            HashSet<Collider2D> withBody = colliders.Where(c => c.GetComponent<Rigidbody2D>()).ToHashSet();
            // Only colliders without a body block here, so two bodies pass through each other and
            // mass plays no part, whereas Unity's 2D physics makes them collide.
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger && !withBody.Contains(c)).ToList();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.isKinematic)
                {
                    body.velocity = (body.velocity + new Vector2(0f, -9.81f * body.gravityScale * dt)) / (1f + body.drag * dt);
                }
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.isKinematic)
                {
                    continue;
                }
                foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().Where(c => !c.isTrigger))
                {
                    foreach (Collider2D solid in solids)
                    {
                        PushOut(body, own, solid);
                    }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (withBody.Contains(a) || withBody.Contains(b))
                        && a.gameObject != b.gameObject && a.Overlaps(b.center, b.halfSize))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only enter and exit are sent; Unity also sends OnTriggerStay2D on each frame that a
            // pair keeps overlapping.
            foreach ((Collider2D a, Collider2D b) in now.Where(pair => !touching.Contains(pair)))
            {
                SendBoth(a, b, "OnTriggerEnter2D");
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(pair => !now.Contains(pair)))
            {
                // A pair that ends because an object was deactivated or destroyed gets no exit
                // here; by default, Unity's 2D physics sends OnTriggerExit2D in that case.
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    SendBoth(a, b, "OnTriggerExit2D");
                }
            }
            touching = now;
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
        {
            Vector2 apart = own.center - solid.center;
            float overlapX = own.halfSize.x + solid.halfSize.x - Math.Abs(apart.x);
            float overlapY = own.halfSize.y + solid.halfSize.y - Math.Abs(apart.y);
            if (overlapX <= 0f || overlapY <= 0f)
            {
                return;
            }
            if (overlapY <= overlapX)
            {
                body.transform.position += new Vector3(0f, Math.Sign(apart.y) * overlapY, 0f);
                if (body.velocity.y * apart.y < 0f)
                {
                    body.velocity.y = 0f;
                }
            }
            else
            {
                body.transform.position += new Vector3(Math.Sign(apart.x) * overlapX, 0f, 0f);
                if (body.velocity.x * apart.x < 0f)
                {
                    body.velocity.x = 0f;
                }
            }
        }

        static void SendBoth(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, b);
            }
            foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, a);
            }
        }

        internal static void Destroy(Object target, float delay) => destroys.Add((target, Time.time + delay));

        static void EndFrame()
        {
            foreach ((Object target, float time) in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove((target, time));
                // No OnDisable or OnDestroy message is sent here; Unity calls OnDestroy on each
                // script of a destroyed object.
                Remove(target);
            }
            if (SceneManager.loading is Scene scene)
            {
                SceneManager.sceneUnloading?.Invoke();
                Clear();
                SceneManager.Load(scene);
            }
        }

        // Every object goes, with what it had running
        static void Clear()
        {
            foreach (GameObject o in objects.ToList())
            {
                Remove(o);
            }
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
        }

        static void Remove(Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    Remove(child.gameObject);
                }
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            target.destroyed = true;
        }
    }
}
