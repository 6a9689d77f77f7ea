// Stand-in for iTween: ValueTo (from, to, time, onupdate, oncomplete sent to the target by SendMessage) and MoveTo
// (position, time) run over frames as a component on the target, so they end with it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBounce, easeOutExpo, easeInOutQuad }

	Hashtable _args;
	bool _move;
	float _t, _time, _from, _to;
	Vector3 _start, _end;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool move)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._args = (Hashtable)args.Clone();
		tween._move = move;
		tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		if (move) { tween._start = target.transform.position; tween._end = (Vector3)args["position"]; }
		else { tween._from = Convert.ToSingle(args["from"]); tween._to = Convert.ToSingle(args["to"]); }
	}

	void Update()
	{
		_t += Time.deltaTime;
		float k = _time <= 0 ? 1 : Mathf.Clamp01(_t / _time);
		if (_move) transform.position = Vector3.Lerp(_start, _end, k);
		else if (_args.ContainsKey("onupdate")) gameObject.SendMessage((string)_args["onupdate"], _from + (_to - _from) * k);
		if (k < 1) return;
		Destroy(this);
		if (_args.ContainsKey("oncomplete")) gameObject.SendMessage((string)_args["oncomplete"]);
	}
}
