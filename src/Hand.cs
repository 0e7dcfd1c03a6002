using UnityEngine;

public class Hand : MonoBehaviour {
	
	/// <summary>
	/// メインカメラタグ名
	/// </summary>
	private const string MAIN_CAMERA_TAG_NAME = "MainCamera";
	
	/// <summary>
	/// 描画できているか？
	/// </summary>
	private bool _isRendered = true;
	
    // アップデート
	void Update () {
	}
	
	/// <summary>
	/// 指定されたカメラの描画範囲外にいるときに呼ばれます
	/// </summary>
	void OnBecameInvisible() {
		// 描画状態を失ったフラグを立てる
		_isRendered = false;
		Debug.Log("カメラから外れました");
	}
	
	/// <summary>
	/// カメラでレンダリングされているかどうか
	/// </summary>
	public bool isRendererCamera() {
		return _isRendered;
	}
}
