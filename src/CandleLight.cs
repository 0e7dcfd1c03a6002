/*
 * Each frame checks how far the candle is tilted, and the first time the x or z rotation falls
 * between FALL_ROT and 360 minus FALL_ROT, it stops every fire particle system and turns off every
 * point light. isFall then latches, so this happens only once.
 */
using UnityEngine;

/// <summary>
/// ろうそくのライト制御
/// </summary>
public class CandleLight : MonoBehaviour {

	// 火のエフェクト
	public ParticleSystem[] fireEffect = null;
	// ポイントライト
	public Light[] pointLight = null;
	// 落下フラグ
	private bool isFall = false;
	// 落ちる角度
	private readonly float FALL_ROT = 40.0f;


	//*******************************************************
	//デフォルトメソッド
	//*******************************************************
	
	// アップデート
	void Update () {
		FallCheck();
	}

	/// <summary>
	/// 落下チェック
	/// </summary>
	void FallCheck(){
		// すでに落ちているならば処理を行わない
		if( isFall ){
			return;
		}
		
		// 落ちていたら火を消し、落下フラグを上げる
		if( (TransformExtension.GetNegativeNumberRotation(this.transform).x >= FALL_ROT
		     && TransformExtension.GetNegativeNumberRotation(this.transform).x <= 360.0f - FALL_ROT )
		   || (TransformExtension.GetNegativeNumberRotation(this.transform).z >= FALL_ROT
		    && TransformExtension.GetNegativeNumberRotation(this.transform).z <= 360.0f - FALL_ROT ) ) {
			// エフェクトを停止
			for (int i = 0; i < fireEffect.Length; i++) {
				// With FALL_ROT at 40, an x of 45 or 300 falls inside 40..320 and puts the candle
				// out, while 10 or 350 still counts as upright.
				fireEffect[i].Stop();
			}
			// ポイントライトを切る
			for (int i = 0; i < pointLight.Length; i++) {
				pointLight[i].enabled = false;
			}
			// 落下フラグをtrueに
			isFall = true;
		}
	}

}
