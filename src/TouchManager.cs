/*
 * Reads touches once per frame, whichever comes first, Update or a query, and keeps for finger ids
 * 0 to 4 the state, position, frame move and press position. Positions are world points of the
 * first enabled orthographic camera, or of Camera.main if none. Every query refreshes first, so
 * all callers in a frame see the same values.
 */
using UnityEngine;

/// <summary>
/// タッチ入力の管理
/// 位置・移動量は2Dカメラ（正射影）のワールド座標で扱う
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	public enum TOUCH_TYPE
	{
		NONE,	// 触れていない
		DOWN,	// 押した瞬間
		MOVE,	// 押している間
		UP,		// 離した瞬間
	}

	private const int FINGER_MAX = 5;

	public Vector3 mCalcVector3;	// 計算用ベクトル

	private int mUpdateFrame = -1;
	private TOUCH_TYPE[] mType = new TOUCH_TYPE[ FINGER_MAX ];	// このフレームの状態
	private Vector3[] mPos = new Vector3[ FINGER_MAX ];			// 現在位置
	private Vector3[] mDeltaPos = new Vector3[ FINGER_MAX ];	// このフレームの移動量
	private Vector3[] mDownPos = new Vector3[ FINGER_MAX ];		// 押した位置

	void Update()
	{
		Refresh();
	}

	/// <summary>
	/// 入力を読む。1フレームに1度だけ（呼ばれた順番によらず同じ結果にするため）
	/// </summary>
	private void Refresh()
	{
		// frameCount makes further calls in the same frame return at once.
		if( mUpdateFrame == Time.frameCount ) return;
		mUpdateFrame = Time.frameCount;

		for( int i=0 ; i<FINGER_MAX ; i++ )
		{
			// A finger missing this frame reads NONE with zero move, but its position and press
			// position keep their last values.
			mType[i] = TOUCH_TYPE.NONE;
			mDeltaPos[i] = Vector3.zero;
		}

		// The first enabled orthographic camera is the 2D camera; Camera.main otherwise.
		Camera cam = Camera.main;
		foreach( Camera c in Camera.allCameras )
		{
			if( c.enabled && c.orthographic )
			{
				cam = c;
				break;
			}
		}

		foreach( Touch touch in Input.touches )
		{
			int id = touch.fingerId;
			// Ids 5 and up are ignored; queries take 0 to 4, and other indices throw.
			if( id >= FINGER_MAX ) continue;

			mPos[id] = cam.ScreenToWorldPoint( touch.position );
			// The move is the world distance between this frame's and last frame's screen points.
			mDeltaPos[id] = mPos[id] - cam.ScreenToWorldPoint( touch.position - touch.deltaPosition );

			switch( touch.phase )
			{
			case TouchPhase.Began:
				mType[id] = TOUCH_TYPE.DOWN;
				mDownPos[id] = mPos[id];
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				mType[id] = TOUCH_TYPE.UP;
				break;
			default:
				mType[id] = TOUCH_TYPE.MOVE;
				break;
			}
		}
	}

	/// <summary>
	/// タッチ状態の判定。MOVEは押した瞬間も含めて押している間ずっとtrue
	/// </summary>
	public bool CheckTouchFlg( TOUCH_TYPE _type, int _finger )
	{
		Refresh();
		// MOVE also holds on the press frame, so it is true for as long as the finger is down.
		if( _type == TOUCH_TYPE.MOVE ) return mType[ _finger ] == TOUCH_TYPE.DOWN || mType[ _finger ] == TOUCH_TYPE.MOVE;
		return mType[ _finger ] == _type;
	}

	public bool CheckTouchUp( int _finger )
	{
		return CheckTouchFlg( TOUCH_TYPE.UP, _finger );
	}

	/// <summary>
	/// 押している位置が範囲内か（中心とサイズのxyで判定）
	/// </summary>
	public bool CheckTouchInArea( Vector3 _center, Vector3 _size, int _finger )
	{
		if( !CheckTouchFlg( TOUCH_TYPE.MOVE, _finger ) ) return false;
		// E.g. centre (0, 0), size (100, 50): (40, 20) is inside, (60, 0) is not.
		return Mathf.Abs( mPos[ _finger ].x - _center.x ) <= _size.x * 0.5f
			&& Mathf.Abs( mPos[ _finger ].y - _center.y ) <= _size.y * 0.5f;
	}

	// このフレームの移動量
	public Vector3 GetDeltaPos( int _finger )
	{
		Refresh();
		return mDeltaPos[ _finger ];
	}

	// マウス（指0に追従する）のこのフレームの移動量
	public Vector3 GetMouseDeltaPos()
	{
		// Reads finger 0's touch move.
		return GetDeltaPos( 0 );
	}

	// 押した位置からの軸ごとの移動距離（離した後も最後の値を返す）
	public Vector2 MoveVec2Length( int _finger )
	{
		Refresh();
		// E.g. pressed at (10, 5), now at (-20, 9): (30, 4).
		return new Vector2( Mathf.Abs( mPos[ _finger ].x - mDownPos[ _finger ].x ), Mathf.Abs( mPos[ _finger ].y - mDownPos[ _finger ].y ) );
	}

	// 押した位置からの移動方向（正規化）
	public Vector3 MoveDir( int _finger )
	{
		Refresh();
		// Zero while the finger is still on its press point.
		return ( mPos[ _finger ] - mDownPos[ _finger ] ).normalized;
	}

	// _bから_aへの方向
	public Vector3 DirVec3( Vector3 _a, Vector3 _b )
	{
		return ( _a - _b ).normalized;
	}

	public float Length( Vector3 _a, Vector3 _b )
	{
		return Vector3.Distance( _a, _b );
	}

	public float Length( Vector3 _vec )
	{
		return _vec.magnitude;
	}
}
