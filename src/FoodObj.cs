/*
 * Turns a food item touching the table into a game over. Each Update copies the table's main or
 * endless scene reference once it exists and keeps the rigidbody awake. The first collision with a
 * "Table"-tagged object calls StateGameOver on the scene that was found, and mIsGameOver blocks
 * repeats.
 */
using UnityEngine;

public class FoodObj : MonoBehaviour {

	// テーブルオブジェクト
	public TableObj mTableObj;
	// メインシーン参照
	MainScene mMainScene;
	// プレイシーン参照
	EndlessScene mEndlessScene;
	// ゲームオーバーフラグ
	private bool mIsGameOver;

	// start文
	void Start () {
		mTableObj = transform.parent.gameObject.GetComponent<TableObj>();
	}
	
	// update文
	void Update () {
		if(mMainScene == null && mTableObj.gameObject.GetComponent<TableObj>().mainScene != null){
			mMainScene = mTableObj.gameObject.GetComponent<TableObj>().mainScene;
		}else if(mEndlessScene == null && mTableObj.gameObject.GetComponent<TableObj>().endlessScene != null){
			mEndlessScene = mTableObj.gameObject.GetComponent<TableObj>().endlessScene;
		}
		// スリープ状態を解除し続ける
		this.rigidbody.WakeUp();
	}

	/// <summary>
	/// 食物とテーブルの当たり判定
	/// </summary>
	/// <param name="col">Col.</param>
	void OnCollisionEnter (Collision col) {
		// ゲームオーバー判定
		if( mIsGameOver ){
			return;
		}
		// テーブルに触れたらゲームオーバー
		if( col.gameObject.tag == "Table" ){
			// Falls back to the endless scene whenever no main scene reference was picked up.
			if(mMainScene != null){
				//モードによってゲームオーバー処理を呼ぶ
				mMainScene.StateGameOver();
			}else{
				mEndlessScene.StateGameOver();
			}
			mIsGameOver = true;
		}
	}
}
