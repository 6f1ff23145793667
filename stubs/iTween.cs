// Replacement for the tween library (iTween): moves along a named path and scales from a size, in
// straight lines over the given time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3[] path;
	Vector3 fromScale, toScale;
	float time = 1, delay, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	static float Number(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

	// Moves the object through the points of "Path" over "time" seconds.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])args["Path"];
		tween.time = Number(args, "time", 1);
		tween.delay = Number(args, "delay", 0);
	}

	// Sets the given "x"/"y" scale at once and grows back to the object's own scale after "delay".
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		Vector3 own = target.transform.localScale;
		tween.toScale = own;
		tween.fromScale = new Vector3(Number(args, "x", own.x), Number(args, "y", own.y), Number(args, "z", own.z));
		tween.time = Number(args, "time", 1);
		tween.delay = Number(args, "delay", 0);
		target.transform.localScale = tween.fromScale;
	}

	public static void Stop(GameObject target)
	{
		for (iTween tween; (tween = target.GetComponent<iTween>()); )
			Destroy(tween);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01((elapsed - delay) / time);
		if (elapsed < delay) return;
		if (path != null) transform.position = Along(path, t);
		else transform.localScale = Vector3.Lerp(fromScale, toScale, t);
		if (t >= 1) Destroy(this);
	}

	// The point at fraction t of the path's whole length.
	static Vector3 Along(Vector3[] points, float t)
	{
		if (points.Length == 1) return points[0];
		float total = 0;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		float left = t * total;
		for (int i = 1; i < points.Length; i++)
		{
			float d = Vector3.Distance(points[i - 1], points[i]);
			if (left <= d && d > 0) return Vector3.Lerp(points[i - 1], points[i], left / d);
			left -= d;
		}
		return points[points.Length - 1];
	}
}

// A named path of points, found by name once its object is enabled.
public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() { paths[pathName] = this; }
	void OnDisable() { if (paths.TryGetValue(pathName, out iTweenPath p) && p == this) paths.Remove(pathName); }

	public static Vector3[] GetPath(string requestedName) =>
		paths.TryGetValue(requestedName, out iTweenPath p) && p ? p.nodes.ToArray() : null;
}
