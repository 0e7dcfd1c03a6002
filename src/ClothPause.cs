/*
 * Sets the global physics step interval to zero when this starts.
 */
using UnityEngine;

public class ClothPause : MonoBehaviour {

	void Start () {
		// 一時停止
		Time.fixedDeltaTime = 0;
	}
	
	void Update () {
	
	}
}
