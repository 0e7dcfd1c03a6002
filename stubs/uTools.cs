// Stands in for uTools' uTweenPosition: tweens localPosition from one point to another after a delay.
using UnityEngine;

namespace uTools {
	public class uTweenPosition : MonoBehaviour {

		private Vector3 from;
		private Vector3 to;
		private float duration;
		private float delay;
		private float elapsed;

		// A tween already on the object is restarted with the new values.
		public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f)
		{
			uTweenPosition tween = go.GetComponent<uTweenPosition>();
			if (tween == null) {
				tween = go.AddComponent<uTweenPosition>();
			}
			tween.from = from;
			tween.to = to;
			tween.duration = duration;
			tween.delay = delay;
			tween.elapsed = 0f;
			tween.enabled = true;
			return tween;
		}

		void Update()
		{
			elapsed += Time.deltaTime;
			if (elapsed < delay) {
				return;
			}
			float p = elapsed - delay >= duration - 1e-4f ? 1f : (elapsed - delay) / duration;
			transform.localPosition = from + (to - from) * p;
			if (p >= 1f) {
				enabled = false;
			}
		}
	}
}
