/*
 * Drives touch scrolling of one object along up to three local axes, run as a state machine from
 * StateBaseClass. StateScrollCheck reads the TouchManager singleton each frame. It starts a scroll
 * once a touch that began inside the configured area moves far enough, turns finger deltas into a
 * damped velocity, and clamps the object between its start position and mEndAnchor plus an
 * overscroll margin. After release it picks a target, either an auto-scroll anchor or the clamped
 * in-range position, and switches to StateAutoScroll, which eases the object there and then
 * returns to StateScrollCheck. Several methods use TouchManager.mCalcVector3 as shared scratch
 * storage.
 */
using UnityEngine;

using UI = UnityEngine.UI;

/// <summary>
/// スクロールの追加と調整
/// </summary>
public class ScrollManager : StateBaseClass
{
	/// <summary>
	/// Each axis field is compared with == to a single SCROLL_TYPE value, and the chosen value sets
	/// the sign of the finger delta applied on that axis; NONE leaves the axis unmoved by touch.
	/// </summary>
	public SCROLL_TYPE mScrollTypeVertical;
	public SCROLL_TYPE mScrollTypeHorizon;
	public SCROLL_TYPE mScrollTypeDepth;

	public GameObject mScrollObj;	// スクロールするオブジェクト
	private Vector3 mScrollObjPosBuf;
	public GameObject mEndAnchor;	// スクロールしきった時のアンカー
	private Vector3 mStartPos;	// スクロールオブジェクトの開始Position保持
	private Vector3 mEndPos;	// スクロールしきった時のPosition保持

	/// <summary>
	/// Both the x and the y component of the touch's MoveVec2Length must reach these values in the
	/// same frame before scrolling starts.
	/// </summary>
	public Vector2 EFFECTIVE_NEED_LENGTH;	// これ以上動いたら、スクロール有効扱いとする
	private Vector3[] CalcPos;

	public bool AUTO_SCROLL_FLG;	// 自動調整スクロールフラグ
	public float AUTO_SCROLL_SPEED;	// 自動調整スクロール速度
	/// <summary>
	/// In CheckClosestObj the drag must reach this on x (horizontal scroll) or y (vertical scroll)
	/// before the anchor choice switches from nearest to direction-based.
	/// </summary>
	public float AUTO_SCROLL_NEED_LENGTH;	// オブジェクトの切り替えに必要な移動距離
	/// <summary>
	/// After release with auto-scroll on, the anchor snap starts once the velocity length falls to
	/// this; without auto-scroll the snap back into range waits for a tenth of it (3 with the
	/// default 30).
	/// </summary>
	private float AUTO_SCROLL_CHECK_SPEED = 30f;	// 自動調整が稼働する速度判定
	private bool mAutoScrollFlg;	// 自動調整スクロール中フラグ
	/// <summary>
	/// Stop positions stored as offsets from mStartPos; every use adds mStartPos back.
	/// </summary>
	public Vector3[] mAutoScrollAnchor;	// スクロールストップ位置配列
	/// <summary>
	/// Scratch copy of the anchors in absolute local coordinates, with non-scrolling axes replaced
	/// by the object's current values; kept the same length as mAutoScrollAnchor.
	/// </summary>
	private Vector3[] mAutoScrollAnchorBuf;
	private Vector3 mAutoScrollPos;	// 向かっている最中の対象位置

	/// <summary>
	/// StateAutoScroll snaps to its target and ends once the remaining distance is within this.
	/// </summary>
	private float STOP_SCROLL_CHECK_LENGTH = 1f;	// オブジェクトを停止させる範囲判定

	/// <summary>
	/// Per-axis distance the object may be dragged past either end; CheckScrollArea(true) allows
	/// it, CheckScrollArea(false) does not.
	/// </summary>
	public Vector3 SCROLL_OVER_LENGTH;	// オーバースクロールの最大量

	private Vector3 mScrollOverLength;	// 今のスクロールオーバーの最大量
	private bool mTouchFlg;	// タッチしているかどうか
	/// <summary>
	/// Velocity in the object's own space, applied with Transform.Translate each frame.
	/// </summary>
	private Vector3 mAccele;	// 移動量
	private bool mDisableFlg;
	private bool mScrollFlg;	// スクロールしているかどうかフラグ

	// タップ処理をさせるエフェクトスクロールの領域
	public Vector2 mEffectAreaCenter;
	private Vector3 mEffectAreaCenterBuf;
	public Vector2 mEffectAreaSize;
	private Vector3 mEffectAreaSizeBuf;

	private Color mGizmosColor = new Color( 0.45f, 0.75f, 0.45f, 0.25f );
	private Color mGizmosWireColor = new Color( 0.55f, 0.95f, 0.55f, 1f );

	[Label( "タッチ有効範囲表示" )]
	[SerializeField] private bool SHOW_TOUCH_AREA = true;

	/// <summary>
	/// Bitmask of SCROLL_TYPE values rebuilt by IsOutScrollArea.
	/// </summary>
	private int mOverFlg;
	private int mNowAnchorNo;

	// 全スクロールマネージャーを一括でOFFせっていするためのフラグ
	private static bool mAllDisableFlg = false;
	/// <summary>
	/// World position refreshed on every StateScrollCheck frame without a touch-down, so during a
	/// drag it holds the position from when the touch began.
	/// </summary>
	private Vector3 mTouchDownObjPos;

	/// <summary>
	/// スクロールするかしゅうりょうの対象
	/// </summary>
	public enum SCROLL_TYPE
	{
		/// <summary>
		/// Values start at 1 &lt;&lt; 1, so each is a distinct bit (2 to 64) that can be OR-ed into
		/// mOverFlg.
		/// </summary>
		NONE = 0,
		UP = 1 << 1,
		DOWN = 1 << 2,
		LEFT = 1 << 3,
		RIGHT = 1 << 4,
		NEAR = 1 << 5,
		FAR = 1 << 6,
	}
	
	public void Start()
	{
		// Falls back to scrolling this object itself.
		if( mScrollObj == null ) mScrollObj = this.gameObject;
		// Start position is one clamp bound and the base that anchor offsets are added to.
		mStartPos = mScrollObj.transform.localPosition;
		if( mEndAnchor != null ) mEndPos = mEndAnchor.transform.localPosition;

		mTouchFlg = false;
		mAutoScrollFlg = false;
		mDisableFlg = false;
		mScrollFlg = false;

		SetState( StateScrollCheck, true );

		// Sized from the inspector anchors; SetAutoScrollAnchor reallocates both arrays together.
		mAutoScrollAnchorBuf = new Vector3[ mAutoScrollAnchor.Length ];
		mOverFlg = 0;
		mNowAnchorNo = 0;

		mTouchDownObjPos = mScrollObj.transform.position;
	}

	public void StateScrollCheck()
	{
		// The static flag pauses every instance at once; paused instances neither read touches nor
		// move.
		if( mDisableFlg || mAllDisableFlg ) return;

		if( !SingletonCustom<TouchManager>.Instance.CheckTouchFlg( TouchManager.TOUCH_TYPE.DOWN, 0 ) )
		{
			mTouchDownObjPos = mScrollObj.transform.position;
		}

		// タッチ処理開始前の判定
		if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg( TouchManager.TOUCH_TYPE.MOVE, 0 ) == false ) mTouchFlg = false;
		else
		{
			// 判定開き直し
			if( mTouchFlg == false )
			{
				// The touch area is rebuilt only on the first moved frame of a touch, centred on
				// this object's world position plus the offset and flat on z.
				mEffectAreaCenterBuf.x = this.transform.position.x + mEffectAreaCenter.x;
				mEffectAreaCenterBuf.y = this.transform.position.y + mEffectAreaCenter.y;
				mEffectAreaCenterBuf.z = this.transform.position.z;
				mEffectAreaSizeBuf.x = mEffectAreaSize.x;
				mEffectAreaSizeBuf.y = mEffectAreaSize.y;
				mEffectAreaSizeBuf.z = 0;

				// エリア内判定
				if( SingletonCustom<TouchManager>.Instance.CheckTouchInArea( mEffectAreaCenterBuf, mEffectAreaSizeBuf, 0 ) )
				{
					mTouchFlg = true;
				}
			}
			// タッチ開始判定
			if( mTouchFlg == true && mScrollFlg == false )
			{
				if( SingletonCustom<TouchManager>.Instance.MoveVec2Length( 0 ).x >= EFFECTIVE_NEED_LENGTH.x )
				{
					if( SingletonCustom<TouchManager>.Instance.MoveVec2Length( 0 ).y >= EFFECTIVE_NEED_LENGTH.y )
					{
						mScrollFlg = true;
						// Remembered so CheckClosestObj can measure how far the object moved
						// during this drag.
						mScrollObjPosBuf = mScrollObj.transform.localPosition;
					}
				}
			}
		}

		// 離した瞬間の自動スクロール判定
		if( SingletonCustom<TouchManager>.Instance.CheckTouchUp( 0 ) && AUTO_SCROLL_FLG == true )
		{
			// Zeroing velocity on release removes fling momentum when anchor snapping is on, so
			// easing to an anchor starts from where the finger let go.
			mAutoScrollFlg = true;
			mAccele *= 0;
		}

		if( mTouchFlg == true )
		{
			if( mScrollTypeVertical == SCROLL_TYPE.UP )
			{
				// Velocity is replaced, not added to, by this frame's pointer delta, so the object
				// follows the finger; it is then scaled by 0.9 before Translate, so a delta of 10
				// moves 9 units. FAR and NEAR map vertical finger motion onto z.
				mAccele.y = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			else
			if( mScrollTypeVertical == SCROLL_TYPE.DOWN )
			{
				mAccele.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			
			if( mScrollTypeHorizon == SCROLL_TYPE.LEFT )
			{
				mAccele.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			}
			else
			if( mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
			{
				mAccele.x = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			}

			if( mScrollTypeDepth == SCROLL_TYPE.FAR )
			{
				mAccele.z = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			else
			if( mScrollTypeDepth == SCROLL_TYPE.NEAR )
			{
				mAccele.z = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
		}

		// 移動に減速加速度をかける
		mAccele *= 0.9f;

		// 位置をスクロール位置に変更
		mScrollObj.transform.Translate( mAccele );

		// 設定スクロールエリア範囲外に出ないように制御
		mScrollObj.transform.localPosition = CheckScrollArea( true );

		// Reaching or passing either end after the margin clamp stops the velocity, so momentum
		// cannot carry the object further into the margin.
		if( IsOutScrollArea() )
		{
			mAccele *= 0;
		}

		// Runs only once a scroll has started and touch tracking has ended.
		if( mTouchFlg == false && mScrollFlg == true )
		{
			if( mAutoScrollFlg == true )
			{
				// With auto-scroll the target is an anchor from CheckClosestObj; if mAccele was
				// zeroed at release its length is 0 and this passes at once.
				if( SingletonCustom<TouchManager>.Instance.Length( Vector3.zero, mAccele ) <= AUTO_SCROLL_CHECK_SPEED )
				{
					mAutoScrollPos = CheckClosestObj();
					SetState( StateAutoScroll, true );
				}
			}
			else
			{
				// Without auto-scroll the target is the position clamped with no margin, pulling
				// an overscrolled object back to the end it passed, or keeping its current
				// position when in range.
				if( SingletonCustom<TouchManager>.Instance.Length( Vector3.zero, mAccele ) <= AUTO_SCROLL_CHECK_SPEED*0.1f )
				{
					mAutoScrollPos = CheckScrollArea( false );
					SetState( StateAutoScroll, true );
				}
			}
		}
	}

	public void StateAutoScroll()
	{
		// Each active axis pins the other two target components to the current position so the
		// ease moves only along the scroll axis.
		if( mScrollTypeVertical == SCROLL_TYPE.UP || mScrollTypeVertical == SCROLL_TYPE.DOWN )
		{
			mAutoScrollPos.x = mScrollObj.transform.localPosition.x;
			mAutoScrollPos.z = mScrollObj.transform.localPosition.z;
		}

		if( mScrollTypeHorizon == SCROLL_TYPE.LEFT || mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
		{
			mAutoScrollPos.y = mScrollObj.transform.localPosition.y;
			mAutoScrollPos.z = mScrollObj.transform.localPosition.z;
		}

		if( mScrollTypeDepth == SCROLL_TYPE.FAR || mScrollTypeDepth == SCROLL_TYPE.NEAR )
		{
			mAutoScrollPos.x = mScrollObj.transform.localPosition.x;
			mAutoScrollPos.y = mScrollObj.transform.localPosition.y;
		}

		// Moves a fraction of the remaining gap each frame: with AUTO_SCROLL_SPEED 10 and
		// DELTA_TIME 0.016 that is 16%, so 100 units left becomes 84.
		mScrollObj.transform.localPosition = mScrollObj.transform.localPosition + ( ( mAutoScrollPos - mScrollObj.transform.localPosition ) * AUTO_SCROLL_SPEED * DELTA_TIME );

		// Within STOP_SCROLL_CHECK_LENGTH the object snaps to the target and all scroll state
		// resets before returning to StateScrollCheck.
		if( SingletonCustom<TouchManager>.Instance.Length( mScrollObj.transform.localPosition, mAutoScrollPos ) <= STOP_SCROLL_CHECK_LENGTH )
		{
			mScrollObj.transform.localPosition = mAutoScrollPos;
			mAutoScrollFlg = false;
			SetState( StateScrollCheck, true );
			mScrollFlg = false;
			mAccele *= 0;
		}
	}

	/// <summary>
	/// スクロールさせたオブジェクトがオーバースクロールしているかどうかを取得
	/// </summary>
	/// <returns>オーバースクロールしているかどうか</returns>
	private bool IsOutScrollArea()
	{
		// Each end is marked with the opposite direction's bit: for UP, DOWN means at or beyond
		// mEndAnchor and UP means at or below mStartPos. Comparisons include equality, so resting
		// exactly on an end counts as out. mEndAnchor must be set whenever an axis is active.
		mOverFlg = 0;

		SingletonCustom<TouchManager>.Instance.mCalcVector3 = mScrollObj.transform.localPosition;

		// 縦方向
		if( mScrollTypeVertical == SCROLL_TYPE.UP )
		{
			if( mScrollObj.transform.localPosition.y >= mEndAnchor.transform.localPosition.y )
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN;
			}
			else
			if( mScrollObj.transform.localPosition.y <= mStartPos.y )
			{
				mOverFlg |= (int)SCROLL_TYPE.UP;
			}
		}
		else
		if( mScrollTypeVertical == SCROLL_TYPE.DOWN )
		{
			if( mScrollObj.transform.localPosition.y <= mEndAnchor.transform.localPosition.y )
			{
				mOverFlg |= (int)SCROLL_TYPE.UP;
			}
			else
			if( mScrollObj.transform.localPosition.y >= mStartPos.y )
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN;
			}
		}

		// 横方向
		if( mScrollTypeHorizon == SCROLL_TYPE.LEFT )
		{
			if( mScrollObj.transform.localPosition.x <= mEndAnchor.transform.localPosition.x )
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT;
			}
			else
			if( mScrollObj.transform.localPosition.x >= mStartPos.x )
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT;
			}
		}
		else
		if( mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
		{
			if( mScrollObj.transform.localPosition.x >= mEndAnchor.transform.localPosition.x )
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT;
			}
			else
			if( mScrollObj.transform.localPosition.x <= mStartPos.x )
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT;
			}
		}

		// 奥行き方向
		if( mScrollTypeDepth == SCROLL_TYPE.FAR )
		{
			if( mScrollObj.transform.localPosition.z >= mEndAnchor.transform.localPosition.z )
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR;
			}
			else
			if( mScrollObj.transform.localPosition.z <= mStartPos.z )
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR;
			}
		}
		else
		if( mScrollTypeDepth == SCROLL_TYPE.NEAR )
		{
			if( mScrollObj.transform.localPosition.z <= mEndAnchor.transform.localPosition.z )
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR;
			}
			else
			if( mScrollObj.transform.localPosition.z >= mStartPos.z )
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR;
			}
		}

		return( mOverFlg != 0 );
	}

	/// <summary>
	/// 移動方向とは逆の場合False
	/// また、設定値外の移動をしていればその調整の位置を出す。
	/// </summary>
	/// <returns>スクロール先位置</returns>
	private Vector3 CheckScrollArea( bool _overFlg = false )
	{
		// true allows SCROLL_OVER_LENGTH past each end; false clamps to the exact range.
		if( _overFlg ) mScrollOverLength = SCROLL_OVER_LENGTH;
		else
		{
			mScrollOverLength.x = 0;
			mScrollOverLength.y = 0;
			mScrollOverLength.z = 0;
		}

		// The result is built in TouchManager.mCalcVector3, so components that need no clamping
		// keep the current position.
		SingletonCustom<TouchManager>.Instance.mCalcVector3 = mScrollObj.transform.localPosition;

		// 縦方向
		if( mScrollTypeVertical == SCROLL_TYPE.UP )
		{
			// Example for UP with start y 0, end y 500 and margin 50: y 580 becomes 550, y -80
			// becomes -50, y 200 is kept. DOWN, LEFT and NEAR treat the end as the lower value;
			// UP, RIGHT and FAR treat it as the higher.
			if( mScrollObj.transform.localPosition.y > mEndAnchor.transform.localPosition.y + mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y = mEndAnchor.transform.localPosition.y + mScrollOverLength.y;
			}
			else
			if( mScrollObj.transform.localPosition.y < mStartPos.y - mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y = mStartPos.y - mScrollOverLength.y;
			}
		}
		else
		if( mScrollTypeVertical == SCROLL_TYPE.DOWN )
		{
			if( mScrollObj.transform.localPosition.y < mEndAnchor.transform.localPosition.y - mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y = mEndAnchor.transform.localPosition.y - mScrollOverLength.y;
			}
			else
			if( mScrollObj.transform.localPosition.y > mStartPos.y + mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y = mStartPos.y + mScrollOverLength.y;
			}
		}

		// 横方向
		if( mScrollTypeHorizon == SCROLL_TYPE.LEFT )
		{
			if( mScrollObj.transform.localPosition.x < mEndAnchor.transform.localPosition.x - mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x = mEndAnchor.transform.localPosition.x - mScrollOverLength.x;
			}
			else
			if( mScrollObj.transform.localPosition.x > mStartPos.x + mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x = mStartPos.x + mScrollOverLength.x;
			}
		}
		else
		if( mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
		{
			if( mScrollObj.transform.localPosition.x > mEndAnchor.transform.localPosition.x + mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x = mEndAnchor.transform.localPosition.x + mScrollOverLength.x;
			}
			else
			if( mScrollObj.transform.localPosition.x < mStartPos.x - mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x = mStartPos.x - mScrollOverLength.x;
			}
		}

		// 奥行き方向
		if( mScrollTypeDepth == SCROLL_TYPE.FAR )
		{
			if( mScrollObj.transform.localPosition.z > mEndAnchor.transform.localPosition.z + mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z = mEndAnchor.transform.localPosition.z + mScrollOverLength.z;
			}
			else
			if( mScrollObj.transform.localPosition.z < mStartPos.z - mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z = mStartPos.z - mScrollOverLength.z;
			}
		}
		else
		if( mScrollTypeDepth == SCROLL_TYPE.NEAR )
		{
			if( mScrollObj.transform.localPosition.z < mEndAnchor.transform.localPosition.z - mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z = mEndAnchor.transform.localPosition.z - mScrollOverLength.z;
			}
			else
			if( mScrollObj.transform.localPosition.z > mStartPos.z + mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z = mStartPos.z + mScrollOverLength.z;
			}
		}

		return SingletonCustom<TouchManager>.Instance.mCalcVector3;
	}

	//*
	// ストップさせる位置をTransform( Unity上の位置情報 )配列でセットする
	// X,Y,Zのスクロールが設定されていない場合、AutoScrollがかからない
	//*
	public void SetAutoScrollAnchor( Transform[] _checkObj )
	{
		// Stores each transform's localPosition, later treated as an offset from mStartPos; both
		// arrays are reallocated so their lengths match.
		mAutoScrollAnchor = new Vector3[ _checkObj.Length ];
		mAutoScrollAnchorBuf = new Vector3[ mAutoScrollAnchor.Length ];

		for( int i=0 ; i<mAutoScrollAnchor.Length ; i++ )
		{
			mAutoScrollAnchor[i] = _checkObj[i].transform.localPosition;
		}
	}

	//*
	// ストップさせる位置をVector3配列でセットする
	// X,Y,Zのスクロールが設定されていない場合、AutoScrollがかからない
	//*
	public void SetAutoScrollAnchor( Vector3[] _checkPos )
	{
		mAutoScrollAnchor = new Vector3[ _checkPos.Length ];
		mAutoScrollAnchorBuf = new Vector3[ mAutoScrollAnchor.Length ];

		for( int i=0 ; i<mAutoScrollAnchor.Length ; i++ )
		{
			mAutoScrollAnchor[i] = _checkPos[i];
		}
	}

	//*
	// ストップさせる位置をVector3配列でセットする
	// X,Y,Zのスクロールが設定されていない場合、AutoScrollがかからない
	//*
	public void SetAutoScrollAnchor( Vector3[] _checkPos, int _num )
	{
		// Copies only the first _num entries; _checkPos must hold at least that many.
		mAutoScrollAnchor = new Vector3[ _num ];
		mAutoScrollAnchorBuf = new Vector3[ _num ];

		for( int i=0 ; i<mAutoScrollAnchor.Length ; i++ )
		{
			mAutoScrollAnchor[i] = _checkPos[i];
		}
	}

	/// <summary>
	/// もっともスクロールに近いアンカーのポジションを取得
	/// </summary>
	/// <returns>チェックできたアンカーの座標</returns>
	public Vector3 CheckClosestObj()
	{
		// The first pass finds the anchor nearest the object, with ties going to the later index,
		// and fills the absolute buffer.
		int checkClosestNum = 0;
		for( int i=0 ; i<mAutoScrollAnchor.Length ; i++ )
		{
			if( SingletonCustom<TouchManager>.Instance.Length( mAutoScrollAnchor[checkClosestNum] + mStartPos, mScrollObj.transform.localPosition )
				>= SingletonCustom<TouchManager>.Instance.Length( mAutoScrollAnchor[i] + mStartPos, mScrollObj.transform.localPosition ) )
			{
				checkClosestNum = i;
			}

			// 保持用配列に現在の値を加算
			mAutoScrollAnchorBuf[i] = mAutoScrollAnchor[i] + mStartPos;
			// Non-scrolling axes take the object's current value, so distances ignore them.
			if( mScrollTypeVertical == SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[i].y = mScrollObj.transform.localPosition.y;
			}
			if( mScrollTypeHorizon == SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[i].x = mScrollObj.transform.localPosition.x;
			}
			if( mScrollTypeDepth == SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[i].z = mScrollObj.transform.localPosition.z;
			}
		}

		// 自動調整の優先度計算
		// オブジェクトが切り替え移動が必要な距離クリアしているか
		if( SingletonCustom<TouchManager>.Instance.Length( mScrollObjPosBuf, mScrollObj.transform.localPosition ) 
			>= SingletonCustom<TouchManager>.Instance.Length( SingletonCustom<TouchManager>.Instance.MoveDir( 0 ) ) )
		{
			// The direction-based choice applies only when the object has moved at least the
			// length of MoveDir(0) since the scroll began and the drag reached
			// AUTO_SCROLL_NEED_LENGTH on a scrolling axis.
			if( ( mScrollTypeHorizon != SCROLL_TYPE.NONE && SingletonCustom<TouchManager>.Instance.MoveVec2Length( 0 ).x >= AUTO_SCROLL_NEED_LENGTH )
				|| ( mScrollTypeVertical != SCROLL_TYPE.NONE && SingletonCustom<TouchManager>.Instance.MoveVec2Length( 0 ).y >= AUTO_SCROLL_NEED_LENGTH ) )
			{
				//移動方向にある距離が短いもの順に昇順
				for( int j=0 ; j<mAutoScrollAnchorBuf.Length ; j++ )
				{
					// Swaps when element i is nearer than i+1, so after the passes the buffer runs
					// from farthest to nearest; checkClosestNum indexes this reordered buffer.
					for( int i=0 ; i<mAutoScrollAnchorBuf.Length-1 ; i++ )
					{
						if( SingletonCustom<TouchManager>.Instance.Length( mAutoScrollAnchorBuf[i], mScrollObj.transform.localPosition )
							< SingletonCustom<TouchManager>.Instance.Length( mAutoScrollAnchorBuf[i+1], mScrollObj.transform.localPosition ) )
						{
							SingletonCustom<TouchManager>.Instance.mCalcVector3 = mAutoScrollAnchorBuf[i];
							mAutoScrollAnchorBuf[i] = mAutoScrollAnchorBuf[i+1];
							mAutoScrollAnchorBuf[i+1] = SingletonCustom<TouchManager>.Instance.mCalcVector3;
						}
					}
				}

				// 移動方向とアンカーへのベクトルの角度が反対でないかどうか
				SingletonCustom<TouchManager>.Instance.mCalcVector3 = -SingletonCustom<TouchManager>.Instance.MoveDir( 0 );

				// Picks the anchor whose DirVec3 result lies closest to the negated move
				// direction, with ties going to the later index.
				for( int i=0 ; i<mAutoScrollAnchorBuf.Length ; i++ )
				{
					if( SingletonCustom<TouchManager>.Instance.Length( SingletonCustom<TouchManager>.Instance.mCalcVector3, SingletonCustom<TouchManager>.Instance.DirVec3( mAutoScrollAnchorBuf[i], mScrollObj.transform.localPosition ) ) 
						<= SingletonCustom<TouchManager>.Instance.Length( SingletonCustom<TouchManager>.Instance.mCalcVector3, SingletonCustom<TouchManager>.Instance.DirVec3( mAutoScrollAnchorBuf[checkClosestNum], mScrollObj.transform.localPosition ) ) )
					{
						checkClosestNum = i;
					}
				}
			}
		}

		// 現在のアンカー位置探索
		for( int i=0 ; i<mAutoScrollAnchor.Length ; i++ )
		{
			// Maps the chosen absolute position back to an index in mAutoScrollAnchor by Vector3
			// equality; if no entry matches, mNowAnchorNo keeps its previous value.
			if( mAutoScrollAnchor[i] + mStartPos == mAutoScrollAnchorBuf[checkClosestNum] )
			{
				mNowAnchorNo = i;
			}
		}
		Debug.Log( "現在のスクロールアンカー番号を設定 : " + mNowAnchorNo );
		return mAutoScrollAnchorBuf[checkClosestNum];
	}

	// 指定位置まで自動制御スクロール
	public void ForcingMove( Vector3 _pos )
	{
		// The target is used as given, in local coordinates, without adding mStartPos.
		mAutoScrollPos = _pos;
		SetState( StateAutoScroll, true );
	}

	// 指定アンカー番号まで自動制御スクロール
	public void ForcingMove( int _anchorNo )
	{
		// Anchor entries are offsets, so mStartPos is added here, unlike in the Vector3 overload.
		mAutoScrollPos = mAutoScrollAnchor[ _anchorNo ] + mStartPos;
		mNowAnchorNo = _anchorNo;
		SetState( StateAutoScroll, true );
	}

	// 指定アンカー番号へワープ
	public void Move( int _anchorNo )
	{
		// Sets the position directly; StateAutoScroll then finds zero distance on its next run and
		// resets the scroll flags.
		mScrollObj.transform.localPosition = mAutoScrollAnchor[ _anchorNo ] + mStartPos;
		mAutoScrollPos = mAutoScrollAnchor[ _anchorNo ] + mStartPos;
		mNowAnchorNo = _anchorNo;
		SetState( StateAutoScroll, true );
	}

	// ゲッター・セッター
	public void SetDisableFlg( bool _flg ) { mDisableFlg = _flg; }
	public bool GetDisableFlg() { return mDisableFlg; }
	public static void SetAllDisableFlg( bool _flg ) { mAllDisableFlg = _flg; }
	public bool GetScrollFlg() { return mScrollFlg; }
	public bool IsOverScroll( SCROLL_TYPE _flg )
	{
		// True when any bit of _flg is set in the last mask; passing UP returns true only if the
		// UP end was hit.
		return ( 0 != ( mOverFlg & (int)_flg ) );
	}
	public int GetOverScrollFlg() { return mOverFlg; }
	public int GetNowAnchorNo() { return mNowAnchorNo; }

	private void OnDrawGizmos()
	{
		// Uses the same calculation as StateScrollCheck, so the editor shows the area where
		// touches can start scrolling.
		if( SHOW_TOUCH_AREA )
		{
			mEffectAreaCenterBuf.x = this.transform.position.x + mEffectAreaCenter.x;
			mEffectAreaCenterBuf.y = this.transform.position.y + mEffectAreaCenter.y;
			mEffectAreaCenterBuf.z = this.transform.position.z;
			mEffectAreaSizeBuf.x = mEffectAreaSize.x;
			mEffectAreaSizeBuf.y = mEffectAreaSize.y;
			mEffectAreaSizeBuf.z = 0;

			Gizmos.color = mGizmosColor;
			Gizmos.DrawCube( mEffectAreaCenterBuf, mEffectAreaSizeBuf );
			Gizmos.color = mGizmosWireColor;
			Gizmos.DrawWireCube( mEffectAreaCenterBuf, mEffectAreaSizeBuf );
		}
	}

	/// <summary>
	/// タッチダウンしたタイミングの位置からの移動量を取得します
	/// </summary>
	/// <returns>The scroll length.</returns>
	public float GetScrollLength()
	{
		// World-space distance between the current position and the position held when the touch
		// began.
		return SingletonCustom<TouchManager>.Instance.Length( mTouchDownObjPos, mScrollObj.transform.position );
	}
}
