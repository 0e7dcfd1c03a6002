/*
 * Fades the screen to a colour, loads a scene or quits, then fades back, all in one coroutine on
 * one persistent instance. Every LoadLevel and Quit overload returns at once while isFading is
 * set, so only one transition runs at a time. OnGUI paints the colour at the alpha that TransScene
 * updates each frame. Starting play from Title to Endless or from StageSelect to Main pauses after
 * the fade-in for a native ad until GameStart, passed to AdManager as a callback, releases it.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : SingletonMonoBehaviour<FadeManager> {

	private const string QUIT = "Quit";
	
	// フェード中かどうか判定するのをBoolで取得
	[HideInInspector]
	public bool isFading = false;
	
	// 黒テクスチャ（画面を黒く塗りつぶすために使用する）
	private Texture2D blackTexture;
	
	public Color defaultColor = Color.black;   // デフォルトの色（黒）
	public float defaultInterval = 0.5f;	// フェードにかける時間
	
	// フェード色・アルファ(a)値を操作するための変数
	private Color fadeColor;
	private float fadeAlpha = 0.0f;
	private bool FadeWaitFlag = false;

	[SerializeField]
	private GameObject fadeBackCollider;

	public void Awake()
	{
		// Any copy that is not the registered Instance destroys itself, leaving a single fader.
		if(this != SingletonMonoBehaviour<FadeManager>.Instance)
		{
			Destroy(this.gameObject);
			return;
		}
			
		// Surviving scene loads keeps the TransScene coroutine running, so the fade-out plays in
		// the newly loaded scene.
		DontDestroyOnLoad(this.gameObject);
		
		// 起動したタイミングで黒テクスチャの生成、設定を行う。
		blackTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);
		blackTexture.ReadPixels(new Rect(0, 0, 32, 32), 0, 0, false);
		blackTexture.SetPixel(0, 0, Color.white);
		blackTexture.Apply();
		fadeBackCollider.SetActive(false);
	}

	public void OnGUI()
	{
		if(!isFading) return; 
		
		// 透明度を更新して黒テクスチャを描画
		fadeColor.a = fadeAlpha;
		GUI.color = fadeColor;
		// Texture2D.whiteTexture tinted by GUI.color yields the fade colour at fadeAlpha across
		// the whole screen.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
	
	public void LoadLevel(string scene) 
	{
		// boolの値を取得し、！trueでなければメソッドを実行しない
		if(isFading) return;
		
		fadeColor = defaultColor;
		StartCoroutine(TransScene(scene, defaultInterval));
	}
	
	public void LoadLevel(string scene, float interval) 
	{
		// boolの値を取得し、！trueでなければメソッドを実行しない
		if(isFading) return;
		
		// A zero interval falls back to defaultInterval, which keeps time/interval in TransScene
		// from dividing by zero.
		interval = (interval == 0.0f)? defaultInterval:interval;
		fadeColor = defaultColor;
		StartCoroutine(TransScene(scene, interval));
	}
	
	public void LoadLevel(string scene, float interval, Color fcolor) 
	{
		// boolの値を取得し、！trueでなければメソッドを実行しない
		if(isFading) return;
		
		fadeColor = fcolor;
		StartCoroutine(TransScene(scene, interval));
	}

	public void Quit()
	{
		// boolの値を取得し、！trueでなければメソッドを実行しない
		if(isFading) return;
		
		StartCoroutine(TransScene(QUIT, defaultInterval));
	}

	public void Quit(float interval)
	{
		// boolの値を取得し、！trueでなければメソッドを実行しない
		if(isFading) return;
		
		StartCoroutine(TransScene(QUIT, interval));
	}
	
	public void Quit(float interval, Color fcolor)
	{
		// boolの値を取得し、！trueでなければメソッドを実行しない
		if(isFading) return;
		
		fadeColor = fcolor;
		StartCoroutine(TransScene(QUIT, interval));
	}
	
	// シーン遷移用の定理関数
	private IEnumerator TransScene(string sceneName,float interval)
	{
		// フェード中はtrueとする
		isFading = true;
		// 時間を格納する変数を作成
		float time = 0;
		// ループ
		while(time <= interval)
		{
			// 黒テクスチャの透明度を上げていって返す
			fadeAlpha = Mathf.Lerp(0f,1f,time/interval);
			// With interval 0.5 and 0.1s frames, alpha steps roughly 0, 0.2, up to 1.0, and the
			// loop exits once time passes interval.
			time += Time.deltaTime;
			yield return 0;
		}

		//ゲームスタートボタンを押したときは広告を表示する
		if((sceneName == "Endless" && Application.loadedLevelName == "Title")
			|| (sceneName == "Main" && Application.loadedLevelName == "StageSelect")){
			// Alpha drops to 0 so the ad is visible, and the wait loop below holds the scene load
			// until GameStart clears FadeWaitFlag.
			fadeAlpha = 0;
			FadeWaitFlag = true;
			AdManager.Instance.ShowNativeAd(0,true,false);
			AdManager.Instance.NativeLoadStart(GameStart);
			fadeBackCollider.SetActive(true);
		}

		//広告が表示されるまでウェイトをかける
		while(FadeWaitFlag)
		{
			yield return 0;
		}

		
		// シーン遷移
		if(sceneName == QUIT){
			Application.Quit();	//ゲーム終了
		}else {
			Application.LoadLevel(sceneName);
		}
		
		time = 0;
		while(time <= interval)
		{
			// 黒テクスチャの透明度を下げていって返す
			fadeAlpha = Mathf.Lerp(1f,0f,time/interval);
			Debug.Log("interval "+interval);
			time += Time.deltaTime;
			yield return 0;
		}
		// フェード完了したのでfalseに戻す
		isFading = false;
	}

	/// <summary>
	/// Restores full cover so the scene switch stays hidden, then ends the ad wait and hides the
	/// collider.
	/// </summary>
	public void GameStart()
	{
		fadeAlpha = 1;
		FadeWaitFlag = false;
		fadeBackCollider.SetActive(false);
	}
}
