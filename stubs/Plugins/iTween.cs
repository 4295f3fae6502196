// Stand-in for the iTween plug-in: MoveTo (x/y/z with time or speed), LookTo and ShakePosition move or
// turn the object over frames, as a component on it; a new MoveTo or LookTo replaces the one running.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad }

	string kind;
	float duration, elapsed;
	EaseType ease;
	Vector3 from, to, shake;
	Quaternion fromRot, toRot;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static float Get(Hashtable h, string key, float otherwise) { return h.Contains(key) ? System.Convert.ToSingle(h[key]) : otherwise; }

	static iTween Begin(GameObject target, string kind, float time, EaseType ease)
	{
		if (kind != "shake")
			foreach (iTween t in target.GetComponents<iTween>().Where(t => t.kind == kind).ToList()) Destroy(t);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind; tween.duration = time; tween.ease = ease;
		tween.from = target.transform.position;
		return tween;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		// Only x, y, z, time, speed and easetype are read; iTween's delay, oncomplete and position
		// arguments are ignored here.
		Vector3 to = new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
		float time = args.Contains("speed") ? Vector3.Distance(p, to) / Get(args, "speed", 1) : Get(args, "time", 1);
		// Without an easetype this stub eases in and out quadratically, where iTween defaults to
		// easeOutExpo.
		EaseType ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeInOutQuad;
		Begin(target, "move", time, ease).to = to;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time)); }

	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		iTween t = Begin(target, "look", time, EaseType.easeInOutQuad);
		t.fromRot = target.transform.rotation;
		t.toRot = Quaternion.LookRotation(looktarget - target.transform.position);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Begin(target, "shake", Get(args, "time", 1), EaseType.linear).shake = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
	}

	public void Update()
	{
		elapsed += Time.deltaTime;
		float k = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		float e = ease == EaseType.linear ? k : k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
		if (kind == "move") transform.position = Vector3.Lerp(from, to, e);
		else if (kind == "look") transform.rotation = Quaternion.Slerp(fromRot, toRot, e);
		else if (k < 1) transform.position = from + new Vector3(shake.x * Random.Range(-1f, 1f), shake.y * Random.Range(-1f, 1f), shake.z * Random.Range(-1f, 1f));
		else transform.position = from;
		if (k >= 1) Destroy(this);
	}
}
