// Stand-in for the iTween tweening library, used by CharacterTmp (ScaleTo, RotateTo).
// The component added to the target really tweens its localScale or rotation over "time" (default 1 s)
// after "delay", eases, loops for pingPong, and when done sends "oncomplete" to "oncompletetarget"
// (default: the target). `enabled = false` stops it. A new tween of the same kind replaces a running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad }
	public enum LoopType { none, pingPong }

	Hashtable _args;
	bool _scale, _local, _reverse, _started, _done;
	float _time, _delay, _elapsed;
	EaseType _ease;
	LoopType _loop;
	Vector3 _from, _to;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	static void Launch(GameObject target, Hashtable args, bool scale)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old._scale == scale && !old._done) { old._done = true; old.enabled = false; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t._args = args;
		t._scale = scale;
		t._local = args["islocal"] is bool b && b;
		t._time = Get(args, "time", 1f);
		t._delay = Get(args, "delay", 0f);
		t._ease = args["easetype"] is EaseType e ? e : EaseType.linear;
		t._loop = args["looptype"] is LoopType l ? l : LoopType.none;
	}

	static float Get(Hashtable args, string key, float fallback)
	{
		return args[key] == null ? fallback : Convert.ToSingle(args[key]);
	}

	// the end angle nearest the start, so a rotation takes the short way round
	static float Near(float from, float to)
	{
		return from + (((to - from) % 360f + 540f) % 360f - 180f);
	}

	void Update()
	{
		if (_done) return;
		if (_delay > 0f) { _delay -= Time.deltaTime; return; }
		Transform tr = transform;
		if (!_started) {
			_started = true;
			_from = _scale ? tr.localScale : (_local ? tr.localEulerAngles : tr.eulerAngles);
			_to = new Vector3(Get(_args, "x", _from.x), Get(_args, "y", _from.y), Get(_args, "z", _from.z));
			if (!_scale) _to = new Vector3(Near(_from.x, _to.x), Near(_from.y, _to.y), Near(_from.z, _to.z));
		}
		_elapsed += Time.deltaTime;
		float p = _time > 0f ? Math.Min(_elapsed / _time, 1f) : 1f;
		float k = _reverse ? 1f - p : p;
		if (_ease == EaseType.easeInOutQuad) k = k < 0.5f ? 2f * k * k : 1f - 2f * (1f - k) * (1f - k);
		Vector3 v = _from + (_to - _from) * k;
		if (_scale) tr.localScale = v; else if (_local) tr.localEulerAngles = v; else tr.eulerAngles = v;
		if (p < 1f) return;
		if (_loop == LoopType.pingPong) { _reverse = !_reverse; _elapsed = 0f; return; }
		_done = true;
		Destroy(this);
		GameObject target = _args["oncompletetarget"] as GameObject ?? gameObject;
		if (_args["oncomplete"] is string method) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}
}
