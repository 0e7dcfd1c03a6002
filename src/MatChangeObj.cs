using UnityEngine;

public class MatChangeObj : MonoBehaviour {

	public Material[] mChangeMat = new Material[4];

	// Use this for initialization
	void Start () {
		// Picks one of the materials at random on each start; the integer upper bound is
		// exclusive.
		renderer.material = mChangeMat[Random.Range(0,mChangeMat.Length)];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
