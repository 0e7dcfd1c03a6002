/*
 * Plays a clear effect: restarts a particle burst, pops the sprite in from zero scale and a random
 * tilt with a bounce, then fades it out. Pressing A also starts it.
 */
using System;
using UnityEngine;

public class ClearDirection : MonoBehaviour
{
	public ParticleSystem clearEffect;
	public tk2dSprite clearSprite;

	void Update(){
		if (Input.GetKeyDown (KeyCode.A)) {
			DirectionStart ();
		}
	}

	public void DirectionStart(){
		clearEffect.Clear ();
		clearEffect.Play ();


		// Removes the fade tween an earlier run left on this object, so it stops fading the new
		// sprite.
		Destroy (gameObject.GetComponent<iTween> ());

		iTween[] tweens = clearSprite.gameObject.GetComponents<iTween>();
		foreach(iTween tween in tweens)
		{
			Destroy(tween);
		}

		clearSprite.transform.localScale = new Vector3 (0, 0, 0);
		// Random tilt in -150..150 degrees, which the rotate tween brings back to 0.
		clearSprite.transform.localRotation = Quaternion.Euler(0f, 0f, (UnityEngine.Random.Range(-150f, 150f) ));
		clearSprite.color = Color.white;

		iTween.ScaleTo (clearSprite.gameObject, iTween.Hash (	
			"x", 1.0f,				//X軸に渡すテーマの指定値
			"y", 1.0f,				//Y軸に渡すテーマの指定値
			"time", 1f, 			//アニメーションにかかる時間
			"looptype", iTween.LoopType.none,	
			"islocal",true,			//ローカル指標を参照するか否か
			"easeType", iTween.EaseType.easeOutBounce)); //どのようにアニメーションを動かすか

		iTween.RotateTo (clearSprite.gameObject, iTween.Hash (
			"z", 0.0f, 			//Z軸に渡すテーマの指定値
			"time", 1f, 			//アニメーションにかかる時間
			"looptype", iTween.LoopType.none,	
			"islocal",true,			//ローカル指標を参照するか否か
			"easeType", iTween.EaseType.easeOutBounce)); //どのようにアニメーションを動かすか

		// Waits out the 1 s pop, then sends alpha from 1 to 0 over 0.5 s to UpdateHandler.
		iTween.ValueTo( this.gameObject, iTween.Hash( "from",1f, "to",0f, "delay",1f, "time",0.5f, "onupdate","UpdateHandler" ) );
	}

	private void UpdateHandler( float value )
	{
		clearSprite.color = new Color(1f,1f,1f,value);
	}
}
