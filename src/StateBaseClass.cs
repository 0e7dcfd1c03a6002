using UnityEngine;
using System;

/// <summary>
/// ステート管理の基底クラス
/// 毎フレーム現在のステートを実行する（ポーズ中は止める）
/// </summary>
public class StateBaseClass : MonoBehaviour
{
	public enum PAUSE_LEVEL
	{
		NONE,	// 停止なし
		ALL,	// 全ステート停止
	}

	// 全ステートマシン共通のポーズ状態
	private static PAUSE_LEVEL mPauseLevel = PAUSE_LEVEL.NONE;

	private Action mState;		// 現在のステート
	protected float mStateTime;	// 現在のステートの経過時間

	// そのフレームの経過時間
	protected float DELTA_TIME { get { return Time.deltaTime; } }

	public static void SetPauseFlg( PAUSE_LEVEL _level )
	{
		mPauseLevel = _level;
	}

	/// <summary>
	/// ステートを切り替える。次のUpdateから実行される
	/// </summary>
	/// <param name="_resetTime">ステートの経過時間を0に戻すか</param>
	protected void SetState( Action _state, bool _resetTime )
	{
		mState = _state;
		if( _resetTime ) mStateTime = 0;
	}

	// Protected so derived classes inherit it as their Update message; they define Start
	// themselves.
	protected virtual void Update()
	{
		if( mPauseLevel != PAUSE_LEVEL.NONE || mState == null ) return;

		mStateTime += DELTA_TIME;
		mState();
	}
}
