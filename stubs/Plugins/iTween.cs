// Stand-in for the iTween library: Hash and ValueTo, which sends the "onupdate" method the tweened
// value each frame, with loop types none and pingpong, on the HOTween stand-in's runner.
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
		string onUpdate = (string)args["onupdate"];
		bool pingPong = (string)args["looptype"] == "pingpong";
		HOTween.Start(new Tweener
		{
			target = target, duration = Convert.ToSingle(args["time"]), delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f,
			loops = pingPong ? -1 : 1, loopType = LoopType.Yoyo, ease = EaseType.Linear,
			apply = (t, loop) => target.SendMessage(onUpdate, from + (to - from) * t)
		});
	}
}
