// Stand-in for iTween: MoveBy and RotateBy tween an object over time, with a delay, an ease and
// an optional ping-pong loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount;
	bool rotate, pingPong;
	float delay, time = 1f, elapsed;
	Func<float, float> ease;
	Vector3 startPosition;
	Quaternion startRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, false); }

	// Rotation amounts are in whole turns.
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween tween = target.AddComponent<iTween>();
		Func<string, float> number = key => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
		tween.amount = new Vector3(number("x"), number("y"), number("z"));
		tween.rotate = rotate;
		tween.delay = number("delay");
		if (args.ContainsKey("time"))
			tween.time = number("time");
		tween.pingPong = (string)args["loopType"] == "pingPong";
		// Any easeType other than the two names here, including none at all, runs linear in this
		// stub, while iTween supports many more curves and falls back to easeOutExpo when none is
		// given.
		tween.ease = (string)args["easeType"] switch
		{
			"easeInOutExpo" => InOutExpo,
			"easeInOutBack" => InOutBack,
			_ => t => t,
		};
		tween.startPosition = target.transform.localPosition;
		tween.startRotation = target.transform.localRotation;
	}

	static float InOutExpo(float t)
	{
		if (t <= 0f || t >= 1f)
			return t <= 0f ? 0f : 1f;
		return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
	}

	static float InOutBack(float t)
	{
		const float s = 1.70158f * 1.525f;
		t *= 2f;
		if (t < 1f)
			return t * t * ((s + 1f) * t - s) / 2f;
		t -= 2f;
		return (t * t * ((s + 1f) * t + s) + 2f) / 2f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float run = (elapsed - delay) / time;
		if (run < 0f)
			return;
		float p = pingPong ? 1f - Math.Abs(run % 2f - 1f) : Math.Min(run, 1f);
		Vector3 now = amount * ease(p);
		if (rotate)
			transform.localRotation = startRotation * Quaternion.Euler(now.x * 360f, now.y * 360f, now.z * 360f);
		else
			transform.localPosition = startPosition + now;
		if (!pingPong && run >= 1f)
			Destroy(this);
	}
}
