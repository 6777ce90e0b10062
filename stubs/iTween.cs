// Stand-in for the iTween tween plug-in: ValueTo animates a Vector2 from "from" to "to" over "time"
// seconds on the easeOutBack curve, sending "onupdate" with each value to "onupdatetarget" every
// frame and "oncomplete" to the target at the end; StopByName stops a tween by its "name".
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	static readonly List<iTween> running = new List<iTween>();

	Hashtable args;
	float elapsed;

	public static void ValueTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		running.Add(tween);
	}

	public static void StopByName(string name) {
		foreach (iTween tween in running.FindAll(t => (string)t.args["name"] == name)) {
			tween.Stop();
		}
	}

	void Update() {
		elapsed += Time.deltaTime;
		float p = Mathf.Abs(elapsed / (float)args["time"]);
		p = p > 1 ? 1 : p;
		// easeOutBack: overshoots a little, then settles on the end value.
		const float s = 1.70158f;
		float t = p - 1;
		float eased = t * t * ((s + 1) * t + s) + 1;
		Vector2 from = (Vector2)args["from"];
		Vector2 to = (Vector2)args["to"];
		((GameObject)args["onupdatetarget"]).SendMessage((string)args["onupdate"], from + (to - from) * eased);
		if (p >= 1) {
			Stop();
			gameObject.SendMessage((string)args["oncomplete"]);
		}
	}

	void Stop() {
		running.Remove(this);
		enabled = false;
		Destroy(this);
	}
}
