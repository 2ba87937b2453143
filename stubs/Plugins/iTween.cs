// Stand-in for the iTween tweening library: ValueTo, ShakeRotation and Stop, tweened on the engine's loop.
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private Hashtable _args;
	private bool _isShake;
	private bool _isStopped;
	private float _elapsed;
	private Vector3 _startRotation;

	public static Hashtable Hash(params object[] args)
	{
		var result = new Hashtable();
		// An odd trailing argument is dropped here, unlike iTween's own Hash, which logs an error
		// and returns null.
		for (var i = 0; i + 1 < args.Length; i += 2)
		{
			result[args[i]] = args[i + 1];
		}
		return result;
	}

	// Keys: from, to, time, delay, easetype (linear), onupdate (an Action<float> taking the value).
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	// Keys: amount, time, delay.
	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>())
		{
			tween._isStopped = true;
			Destroy(tween);
		}
	}

	private static void Launch(GameObject target, Hashtable args, bool isShake)
	{
		var tween = target.AddComponent<iTween>();
		tween._args = args;
		tween._isShake = isShake;
		tween._startRotation = target.transform.localEulerAngles;
	}

	private float Number(string key, float defaultValue)
	{
		return _args.Contains(key) ? Convert.ToSingle(_args[key]) : defaultValue;
	}

	private void Update()
	{
		if (_isStopped || _args == null)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		var delay = Number("delay", 0);
		if (_elapsed < delay)
		{
			return;
		}
		var time = Number("time", 1);
		// Progress is always linear because the easetype key is never read, whereas iTween itself
		// defaults to easeOutExpo.
		var percentage = time <= 0 ? 1 : Mathf.Clamp01((_elapsed - delay) / time);
		if (_isShake)
		{
			Shake(percentage);
		}
		else
		{
			var from = Number("from", 0);
			var to = Number("to", 0);
			((Action<float>) _args["onupdate"])(from + (to - from) * percentage);
		}
		if (percentage >= 1)
		{
			_isStopped = true;
			Destroy(this);
		}
	}

	private void Shake(float percentage)
	{
		if (percentage >= 1)
		{
			transform.localEulerAngles = _startRotation;
			return;
		}
		var amount = (Vector3) _args["amount"] * (1 - percentage);
		transform.localEulerAngles = _startRotation + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
	}
}
