// Stand-in for the iTween calls these scripts make: a tween is a component that moves or turns
// its object's transform a little each frame along the easing curve.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	/// <summary>
	/// Only three of iTween's ease types exist here, and any type but the first two is eased as
	/// easeInOutBack.
	/// </summary>
	public enum EaseType { easeInSine, easeInOutExpo, easeInOutBack }

	Hashtable args;
	bool rotate, relative;
	Vector3 from, to;
	float time, delay;
	int frames;

	/// <summary>
	/// Pairs of name and value; names are matched whatever their case.
	/// </summary>
	public static Hashtable Hash (params object[] args) {
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i=0; i<args.Length; i+=2)
			h[args[i]]=args[i+1];
		return h;
	}

	public static void MoveTo (GameObject target, Hashtable args) => launch(target, args, false, false);

	public static void MoveBy (GameObject target, Hashtable args) => launch(target, args, false, true);

	// Amounts are fractions of a full turn.
	public static void RotateBy (GameObject target, Hashtable args) => launch(target, args, true, true);

	public static void Stop (GameObject target) { target.components.RemoveAll(c => c is iTween); }

	static void launch (GameObject target, Hashtable args, bool rotate, bool relative) {
		var t = target.AddComponent<iTween>();
		t.args=args;
		t.rotate=rotate;
		t.relative=relative;
	}

	float number (string key, float otherwise=0) => args[key]==null ? otherwise : Convert.ToSingle(args[key]);

	void Start () {
		time=number("time", 1);
		delay=number("delay");
		from = rotate ? transform.eulerAngles : transform.position;
		if (!relative) {
			to=(Vector3)args["position"];
			return;
		}
		float turn = rotate ? 360 : 1;
		to = new Vector3(from.x+turn*number("x"), from.y+turn*number("y"), from.z+turn*number("z"));
	}

	void Update () {
		float t = ++frames*Time.deltaTime - delay;
		if (t<=0) return;
		int leg = (int)(t/time);
		// Only pingPong repeats; a looptype of loop ends after one leg here, unlike iTween, which
		// restarts it.
		bool pingPong = "pingPong".Equals(args["looptype"]);
		if (leg>0 && !pingPong) {
			set(to);
			gameObject.components.Remove(this);
			if (args["oncomplete"] is string message)
				(args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message);
			return;
		}
		float e = ease(t/time-leg);
		if (leg%2==1) e=1-e;
		set(new Vector3(from.x+(to.x-from.x)*e, from.y+(to.y-from.y)*e, from.z+(to.z-from.z)*e));
	}

	void set (Vector3 v) {
		if (rotate) transform.eulerAngles=v;
		else transform.position=v;
	}

	float ease (float t) {
		const float back=1.70158f*1.525f;
		// A tween without easetype throws here, where iTween would use easeOutExpo.
		switch ((EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString())) {
			case EaseType.easeInSine: return 1-MathF.Cos(t*MathF.PI/2);
			case EaseType.easeInOutExpo:
				if (t==0) return 0;
				return t<0.5f ? MathF.Pow(2, 20*t-10)/2 : (2-MathF.Pow(2, 10-20*t))/2;
			default:
				return t<0.5f ? MathF.Pow(2*t, 2)*((back+1)*2*t-back)/2 : (MathF.Pow(2*t-2, 2)*((back+1)*(2*t-2)+back)+2)/2;
		}
	}
}
