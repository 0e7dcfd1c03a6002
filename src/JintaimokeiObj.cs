/*
 * Ends the game when this figure touches the table, like the food objects, but gives it physics
 * only once the table tilts. Update copies the scene reference once it exists and adds a Rigidbody
 * the first time TiltCheck returns true. The first "Table" collision calls StateGameOver exactly
 * once.
 */
using UnityEngine;

public class JintaimokeiObj : MonoBehaviour {
	
	// テーブルオブジェクト
	public TableObj mTableObj;
	// メインシーン
	MainScene mMainScene;
	// プレイシーン
	EndlessScene mEndlessScene;
	// ゲームオーバーフラグ
	private bool mIsGameOver;
	private bool isAddRigidbody = false;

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
		// isAddRigidbody makes sure only one Rigidbody is added, even while TiltCheck stays true
		// on later frames.
		if(mTableObj.TiltCheck() && !isAddRigidbody){
			gameObject.AddComponent<Rigidbody>();
			isAddRigidbody = true;
		}
	}
	
	// 食物とテーブルの当たり判定
	void OnCollisionEnter (Collision col) {
		// ゲームオーバー判定
		if( mIsGameOver ){
			return;
		}
		// テーブルに触れたらゲームオーバー
		if( col.gameObject.tag == "Table" ){
			if(mMainScene != null){
				// モードでゲームオーバー処理を呼ぶ
				mMainScene.StateGameOver();
			}else{
				mEndlessScene.StateGameOver();
			}
			mIsGameOver = true;
		}
	}
}
