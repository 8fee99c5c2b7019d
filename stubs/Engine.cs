// Unity エンジンの代役 (stand-in): 開いているシーンのオブジェクトとフレームループ、コルーチン
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 64f; // 1 フレームのゲーム時間 (2 進数で割り切れる)

        static List<GameObject> objects = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool inFrame;
        static float time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeTime;
            public int wakeFrame;
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects; }
        }

        // プレハブ: どのシーンにも属さないオブジェクト
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        internal static void Add(GameObject obj)
        {
            objects.Add(obj);
        }

        internal static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
        }

        internal static void Clear()
        {
            foreach (GameObject obj in objects)
            {
                obj.destroyed = true;
            }
            objects.Clear();
            started.Clear();
            routines.Clear();
        }

        // 1 フレーム: 新しいビヘイビアの Start、表示中のものの Update、時間の来たコルーチンの順
        public static void Frame(params KeyCode[] keys)
        {
            inFrame = true;
            frame++;
            time += FrameTime;
            keysDown = new HashSet<KeyCode>(keys);
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Live(behaviour) && started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Live(behaviour) && started.Contains(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                // Only destruction ends a coroutine here; Unity also stops an object's coroutines
                // when the object is deactivated.
                if (routine.owner.gameObject.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (frame >= routine.wakeFrame && time >= routine.wakeTime && !Resume(routine))
                {
                    routines.Remove(routine);
                }
            }
            keysDown.Clear();
            inFrame = false;
            SceneManager.FinishLoading();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Resume(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.wakeTime = time + (wait == null ? 0f : wait.seconds);
            routine.wakeFrame = frame + 1;
            return true;
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return behaviour.gameObject.activeSelf && !behaviour.gameObject.destroyed;
        }

        // Unity と同じく Start と Update は名前で探して呼ぶ
        static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
            if (method != null)
            {
                // A Start that returns IEnumerator is invoked and its iterator dropped, so its
                // body never runs, unlike Unity, which runs such a Start as a coroutine.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
