// Stand-in for the sTween tween plug-in: moves an object's localPosition, localScale or local
// euler angles to a target over a time, after a delay, one step each frame. A new tween of the
// same kind on an object takes over from the one running.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class sTween
{
    delegate Vector3 Get(Transform t);
    delegate void Set(Transform t, Vector3 v);

    static readonly Dictionary<(GameObject, string), int> running = new Dictionary<(GameObject, string), int>();
    static int lastId;

    public static void moveTo(GameObject obj, float time, float delay, Vector3 target)
    {
        Start(obj, "move", time, delay, target, t => t.localPosition, (t, v) => t.localPosition = v);
    }

    public static void scaleTo(GameObject obj, float time, float delay, Vector3 target)
    {
        Start(obj, "scale", time, delay, target, t => t.localScale, (t, v) => t.localScale = v);
    }

    public static void rotateTo(GameObject obj, float time, float delay, Vector3 target)
    {
        Start(obj, "rotate", time, delay, target, t => t.localRotation.eulerAngles, (t, v) => t.localRotation = Quaternion.Euler(v));
    }

    static void Start(GameObject obj, string kind, float time, float delay, Vector3 target, Get get, Set set)
    {
        running[(obj, kind)] = ++lastId;
        EngineHost.StartCoroutine(obj, Run(obj, kind, lastId, time, delay, target, get, set));
    }

    static IEnumerator Run(GameObject obj, string kind, int id, float time, float delay, Vector3 target, Get get, Set set)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        Vector3 from = get(obj.transform);
        for (float t = 0; t < time; )
        {
            yield return null;
            if (running[(obj, kind)] != id)
                yield break;
            t += Time.deltaTime;
            set(obj.transform, Vector3.Lerp(from, target, t / time));
        }
    }
}
