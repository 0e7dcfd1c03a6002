/*
 * Component whose Start and Update are both empty.
 */
using UnityEngine;

public class Flower : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
