/*
 * Plays the point reward popup: StartDirection grows the window from zero scale over half a second
 * and starts the particles, and CloseWindow plays a button sound and hides this object.
 */
using UnityEngine;

public class PointGetDirection : MonoBehaviour {

	public ParticleSystem pointEffect;
	public GameObject pointGetWindow;

	public void StartDirection()
	{
		pointGetWindow.transform.localScale = Vector3.zero;
		iTween.ScaleTo(pointGetWindow,Vector3.one,0.5f);
		pointEffect.Play();
	}

	// ウィンドウを閉じる
	private void CloseWindow()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01");
		gameObject.SetActive(false);
	}
}
