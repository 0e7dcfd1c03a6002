using UnityEngine;

public class PartsCol : MonoBehaviour {

	public enum Parts
	{
		Bottom,		// 底面
		Side,		// 側面

	}
	public Parts parts;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// タグの確認
	void OnCollisionEnter (Collision col)
	{
		// Only a Side part reports a Table hit, but any part reports a Floor hit.
		if(col.gameObject.tag == "Table" && parts == Parts.Side)
		{
			// SendMessage needs a TableCollision receiver on the parent, or Unity logs an error.
			gameObject.transform.parent.gameObject.SendMessage("TableCollision");
			Debug.Log("側面がテーブルに当たった");
		}
		else if(col.gameObject.tag == "Floor")
		{
			gameObject.transform.parent.gameObject.SendMessage("FloorCollision");
			Debug.Log("床に落ちた");
		}
	}
}
