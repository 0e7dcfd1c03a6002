/*
 * Keeps one persistent game-state object that loads saved progress from PlayerPrefs. The surviving
 * instance fixes the frame rate, survives scene loads, writes default records on first launch, and
 * then reads the stage and hand unlock flags and the point total back into its fields. Point reads
 * or writes PlayerPrefs on every access.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager> {

	public bool isFirst = false;

	public bool isHandSelect;
	public bool isFirstHelpPanel;

	public int selectHandNo=0;
	public int selectStageNo = 0;

	// ポイント数
	private int point = 0;

	public bool[] isUnlockStage = new bool[Define.MAX_STAGE];	// ステージ解放済み
	public bool[] isUnlockHand = new bool[Define.MAX_HAND];		// 勇者解放済み

	//	ポイント数の設定・取得処理
	public int Point 
	{
		// Re-reads PlayerPrefs on each get, so the private field only mirrors the last read or
		// write.
		get 
		{
			// ポイントを取得
			point = PlayerPrefs.GetInt(Define.SAVE_POINT, 0);
			return point;
		}
		set 
		{
			// 指定したポイントをセットして保存
			point = value; 
			PlayerPrefs.SetInt(Define.SAVE_POINT, point);
		}
	}

	/**
	 * 
	 * 初期化関数
	 * 
	 * */
	private void Awake()
	{
		// Any later copy destroys itself and returns before touching settings or save data, so
		// only the first instance loads.
		if (this != Instance) {
			Destroy (gameObject);
			return;
		}
		// ===================================================================
		// ゲーム起動
		// ===================================================================
		Debug.Log ("ゲームを起動");

		// Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60; 
		DontDestroyOnLoad (this.gameObject);

		isUnlockStage = new bool[Define.MAX_STAGE];


		// ===================================================================
		// 初回起動時の初期化
		// ===================================================================
		// 初回起動フラグ、0:初回プレイ	1:初回プレイでない
		if (PlayerPrefs.GetInt(Define.SAVE_ISFIRST, 0) == 0) 
		{
			Debug.Log ("初回起動");
			isFirst = true;

			// ステージのアンロック状況を全てアンロックしていない状態で初期化
			for (int i = 0; i < Define.MAX_STAGE; i++) 
			{
				isUnlockStage [i] = false;
			}
			for (int i = 0; i < Define.MAX_STAGE; i++) 
			{
				// Keys append a three-digit index, so stage 7 is saved under the prefix plus
				// "007".
				PlayerPrefs.SetInt (Define.SAVE_STAGE_ISUNLOCK+i.ToString ("000"), isUnlockStage[i] ? 1 : 0);
			}

			// 勇者のアンロック状況を初期化
			isUnlockHand[0] = true;
			for (int i = 1; i < Define.MAX_HAND; i++) 
			{
				isUnlockHand [i] = false;
			}
			for (int i = 0; i < Define.MAX_HAND; i++) 
			{
				PlayerPrefs.SetInt (Define.SAVE_HAND_ISUNLOCK+i.ToString ("000"), isUnlockHand[i] ? 1 : 0);
			}
			// ポイントの初期化
			Point = 0;
			// 次の起動からは初回起動でないようにする
			PlayerPrefs.SetInt (Define.SAVE_ISFIRST, 1);			
		}
		// ================================================
		// 保存されたデータをロード
		// ================================================
		// アンロック状況を設定
		for (int i = 0; i < Define.MAX_STAGE; i++) 
		{
			// A missing key reads as 0, so that stage loads as locked.
			isUnlockStage [i] = PlayerPrefs.GetInt (Define.SAVE_STAGE_ISUNLOCK+i.ToString ("000"), 0) == 1 ? true : false;
		}
		for (int i = 0; i < Define.MAX_HAND; i++) 
		{
			isUnlockHand [i] = PlayerPrefs.GetInt (Define.SAVE_HAND_ISUNLOCK+i.ToString ("000"), 0) == 1 ? true : false;
		}
		// ポイントを設定
		point = PlayerPrefs.GetInt (Define.SAVE_POINT, 0);
	}

}
