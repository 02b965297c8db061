// A small working replacement for iTween (an engine add-on that can't be had here), written from its
// callers only. Each tween is a script on its target that moves localEulerAngles or localScale from
// where they are to the target over its time in game time, then removes itself. Easing is not
// modelled: every tween is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public string tweenName;
	public bool scales;
	public Vector3 from;
	public Vector3 to;
	public float time;
	private float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Add(target, false, rotation, time, null);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		if(args.ContainsKey("x")) scale.x = System.Convert.ToSingle(args["x"]);
		if(args.ContainsKey("y")) scale.y = System.Convert.ToSingle(args["y"]);
		Add(target, true, scale, System.Convert.ToSingle(args["time"]), (string)args["name"]);
	}

	public static void StopByName(string name)
	{
		foreach(GameObject target in Engine.scene)
			foreach(iTween tween in target.components.FindAll(c => c is iTween && ((iTween)c).tweenName == name))
				Destroy(tween);
	}

	static void Add(GameObject target, bool scales, Vector3 to, float time, string name)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.scales = scales;
		tween.from = scales ? target.transform.localScale : target.transform.localEulerAngles;
		tween.to = to;
		tween.time = time;
		tween.tweenName = name;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0 ? System.Math.Min(elapsed / time, 1.0f) : 1.0f;
		Vector3 value = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		if(scales)
			transform.localScale = value;
		else
			transform.localEulerAngles = value;
		if(t >= 1.0f) Destroy(this);
	}
}
