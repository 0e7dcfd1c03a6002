/*
 * Treats this 2D-collider object as a button. It fires endAction when a mouse press that started
 * on the object is released while the pointer is still over it.
 */
using UnityEngine;
using UnityEngine.Events;

public class SpriteButton : MonoBehaviour {

	public UnityEvent endAction;

	private float timeCnt = 0f;

	private bool isArea = false;
	private bool isDown = false;

	public float upScale = 1f;
	public float downScale = 1.1f;
	public float scaleSpeed = 0.5f;

	public float pressWaitTime = 0.5f;

	// 初期化
	void Start () {
	
	}
	
	// 毎フレーム処理
	void Update () {

		// マウス判定
		// 押した瞬間
		if (Input.GetMouseButtonDown(0))
		{
			// マウスポイント
			var overlap = Physics2D.OverlapPoint(Input.mousePosition);

			isDown = false;
			if(overlap != null && overlap.gameObject == gameObject) {

				isDown = true;
			}
			// Only a press that starts on this object can arm the release.
			isArea = isDown;
		}
		// 押しているとき
		else if( Input.GetMouseButton(0) ) {
			
			var overlap = Physics2D.OverlapPoint(Input.mousePosition);

			if(overlap != null && overlap.gameObject == gameObject) {
				
				isArea = true;
			}
			else {
				// Leaving the collider while the button is held cancels the click unless the
				// pointer returns before release.
				isArea = false;
			}
		}
		else if ( Input.GetMouseButtonUp(0) && isArea && isDown ) {

			// isArea reflects the last held frame, so this fires only if the press began here and
			// the pointer stayed over the object.
			endAction.Invoke();
		}

		// 拡縮
		ScaleChange();
	}

	void ScaleChange() {

	}
	
}
