using UnityEngine;

public class FpsMeasure : MonoBehaviour {

	// textMesh
	public TextMesh displayText = null;
	// フレームカウント
	private int frameCount = 0;
	// 次の時間
	private float nextTime = 0.0f;


	/// <summary>
	/// スタート時に呼ばれるメソッド
	/// </summary>
	void Start(){
		// 1秒後を設定
		nextTime = Time.time + 1;
	}

	/// <summary>
	/// アップデート時に呼ばれるメソッド
	/// </summary>
	void Update () {
		// フレーム加算
		frameCount++;
		// 定刻が過ぎているか
		if (Time.time >= nextTime) {
			// 表示を更新
			displayText.text = "FPS " + frameCount;
			// リセット
			frameCount = 0;
			// 次の定刻は1秒後
			nextTime ++;
		}

	}
}
