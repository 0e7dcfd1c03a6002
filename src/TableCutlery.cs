using UnityEngine;

// フォークやナイフとか
public class TableCutlery : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
