/*
 * Animates a popup. On Start, the window grows from zero scale to full size while a white backdrop
 * fades from clear to mBackColorAlpha. CloseButton runs the reverse tweens, and once the window
 * has finished shrinking, TweenEnd destroys this object. BackColorChange receives every frame of
 * both fades.
 */
using UnityEngine;

public class DialogWindow : MonoBehaviour {
	
	[SerializeField]
	[Tooltip("ダイアログが開くときのEaseType")]
	private iTween.EaseType mOpenEaseType;
	
	[Tooltip("ダイアログが閉じるときのEaseType")]
	[SerializeField]
	private iTween.EaseType mCloseEaseType;
	
	[SerializeField]
	[Tooltip("ダイアログの開閉の時間")]
	private float mTime;
	
	[SerializeField]
	[Range(0.0f,1.0f)]
	private float mBackColorAlpha;

	public GameObject mDialogWindow;//ダイアログ本体

	public tk2dSprite mBackFade;

	// Use this for initialization
	void Start () {
		mBackFade.color = Color.clear;
		// Z stays at 1, so only X and Y scale up from zero.
		mDialogWindow.transform.localScale = new Vector3(0f,0f,1f);
		iTween.ScaleTo(mDialogWindow,iTween.Hash(iTween.PARAM_LIST.TIME,mTime,iTween.PARAM_LIST.X,1f,iTween.PARAM_LIST.Y,1f,iTween.PARAM_LIST.EASE_TYPE,mOpenEaseType));
		// The value tween runs on this object so that its BackColorChange calls reach this
		// component.
		iTween.ValueTo(gameObject,iTween.Hash(iTween.PARAM_LIST.TIME,mTime,
		                                      iTween.PARAM_LIST.CALL_UPDATE_METHOD,"BackColorChange",
		                                      iTween.PARAM_LIST.FROM,0f,
		                                      iTween.PARAM_LIST.TO,mBackColorAlpha,
		                                      iTween.PARAM_LIST.EASE_TYPE,mOpenEaseType));
	}

	private void CloseButton()
	{
		// The shrink runs on the window object, so oncompletetarget sends the TweenEnd callback
		// back to this object, where that method lives.
		iTween.ScaleTo(mDialogWindow,iTween.Hash(iTween.PARAM_LIST.TIME,mTime,iTween.PARAM_LIST.X,0f,iTween.PARAM_LIST.Y,0f,iTween.PARAM_LIST.CALL_END_METHOD,"TweenEnd",iTween.PARAM_LIST.EASE_TYPE,mCloseEaseType,"oncompletetarget",gameObject));
		iTween.ValueTo(gameObject,iTween.Hash(iTween.PARAM_LIST.TIME,mTime,
		                                      iTween.PARAM_LIST.CALL_UPDATE_METHOD,"BackColorChange",
		                                      iTween.PARAM_LIST.FROM,mBackColorAlpha,
		                                      iTween.PARAM_LIST.EASE_TYPE,mCloseEaseType,
		                                      iTween.PARAM_LIST.TO,0f));
	}

	private void BackColorChange(float _value)
	{
		// Only alpha changes here; RGB is fixed at white.
		mBackFade.color = new Color(1f,1f,1f,_value);
	}

	private void TweenEnd()
	{
		Destroy(gameObject);
	}
}
