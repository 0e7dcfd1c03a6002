/*
 * Takes screenshots, saves them to a per-platform folder, shows them on an in-scene object and
 * shares them with a message. One instance persists across scenes. Initialize picks the save
 * folder. Capture runs as coroutines that wait for the end of the frame before reading pixels,
 * then encode, write and ask the Android media scanner to index the file. The last capture path
 * (mTexturePath) and texture (mScreenShotTexture) are shared state: later share, display and
 * polling calls all read them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class ScreenShotManager : MonoBehaviour
{
	//スクリーンショットのsingleton
	private static ScreenShotManager instance = null;
	public static ScreenShotManager Instance{
		get{ return instance; }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// The first instance is kept across scene loads. Any later copy destroys its own object.
		if (null == instance) {
			//shareインスタンスチェック
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			if (instance != this) {
				Destroy (gameObject);
			}
		}
		DebugInit();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//初期化
		Initialize();
	}


	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		//セーブカウントの初期化
		mSaveCount = 0;

		//保存日時を作る
		mTimeStamp = DateTime.Now.ToString(TIME_STAMP_FORMAT);

		//プラットフォームのチェック
		if(Application.platform == RuntimePlatform.Android)
		{
			//Android
			mSaveDirPath = GetExternalStorageDir();
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			//iPhone
			mSaveDirPath = Application.persistentDataPath;
		}
		else if(Application.isEditor)
		{
			//Editor
			mSaveDirPath = SAVE_DIR_EDITOR;
		}
	}

	/// <summary>
	/// スクリーンショットセーブ
	/// </summary>
	/// <param name="ImageFormat">Image format.</param>
	public void ScreenSave(string ImageFormat="PNG")
	{
		// ScreenSave upper-cases the format, so "jpg" also becomes "JPEG". Any value other than
		// "JPEG" is saved as PNG.
		ImageFormat = ImageFormat.ToUpper();
		if(ImageFormat == "JPG")	ImageFormat = "JPEG";

		StartCoroutine(CaptureScreen(Path.Combine(mSaveDirPath, GetNextName(ImageFormat)),ImageFormat));
	}

	/// <summary>
	/// スクリーンショットセーブ テクスチャ取得
	/// </summary>
	/// <param name="ImageFormat">Image format.</param>

	public string ScreenShot(string ImageFormat="PNG")
	{
		if(ImageFormat == "JPG")	ImageFormat = "JPEG";

		mTexturePath = Path.Combine(mSaveDirPath,GetNextName(ImageFormat));

		// The file is written only if the save folder already exists. Otherwise the texture is
		// still filled but nothing goes to disk.
		StartCoroutine (CaptureScreen_GetTexture (mTexturePath, Directory.Exists (mSaveDirPath), ImageFormat));
		return mTexturePath;
	}


	public string ScreenShot(ref Texture2D  tex,string ImageFormat="PNG")
	{
		if(ImageFormat == "JPG")	ImageFormat = "JPEG";

		mTexturePath = Path.Combine(mSaveDirPath,GetNextName(ImageFormat));
		// Stores the caller's texture so the capture coroutine reads into it and keeps its size,
		// rather than creating a screen-sized one.
		mScreenShotTexture = tex;
		StartCoroutine (CaptureScreen_GetTexture (mTexturePath, Directory.Exists (mSaveDirPath), ImageFormat));
		return mTexturePath;
	}


	/// <summary>
	/// 次のファイルの名前を作る
	/// </summary>
	/// <returns>The next name.</returns>
	public string GetNextName(string _imageFormat = "PNG")
	{
		string FileName = SAVE_NAME.Replace("[count]",mSaveCount.ToString());
		FileName = FileName.Replace("[time]",mTimeStamp);
		// The returned name is this base plus an extension chosen by format. For example, "JPEG"
		// gives table_cloth_img.jpg and anything else gives table_cloth_img.png.
		FileName = "table_cloth_img";
		if(_imageFormat == "JPEG")
		{
			FileName += ".jpg";
		}
		else
		{
			FileName += ".png";
		}
		mSaveCount++;
		return FileName;
	}


	/// <summary>
	/// Captures the screen.
	/// </summary>
	/// <returns>The screen.</returns>
	/// <param name="_path">Path.</param>
	public IEnumerator CaptureScreen(string _path, string ImageFormat="PNG")
	{
		//待機
		yield return new WaitForEndOfFrame();

		//画面サイズを取得
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

		// Reading pixels is only valid after rendering finishes, which is why the coroutine first
		// waits for the end of the frame.
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		byte[] bytes;

		if (ImageFormat == "JPEG") {
			bytes = tex.EncodeToJPG();
		}else {
			bytes = tex.EncodeToPNG();
		}
		// The encoded bytes are already taken, so the temporary texture can be freed before
		// writing the file.
		Destroy(tex);

		File.WriteAllBytes(_path, bytes);

		yield return 0;
		bytes = null;
		ScanMedia (_path, ImageFormat);
	}

	/// <summary>
	/// Captures the screen texture.
	/// </summary>
	/// <returns>The screen.</returns>
	/// <param name="_path">Path.</param>
	public IEnumerator CaptureScreen_GetTexture(string _path, bool _save = true, string _imageFormat = "PNG")
	{
		//待機
		yield return new WaitForEndOfFrame();

		//画面サイズを取得
		if (mScreenShotTexture == null) {
			mScreenShotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		}

		// The read rectangle is anchored at the top-right of the screen. For example, on a
		// 1080x1920 screen a 540x960 texture reads from (540,960), giving the upper-right quarter,
		// since screen space starts at the bottom-left.
		mScreenShotTexture.ReadPixels(new Rect(Screen.width-mScreenShotTexture.width,Screen.height-mScreenShotTexture.height,mScreenShotTexture.width,mScreenShotTexture.height), 0, 0);
		mScreenShotTexture.Apply();

		if (_save) {

			byte[] bytes;
			if(_imageFormat == "JPEG")
			{
				bytes = mScreenShotTexture.EncodeToJPG();
			}
			else
			{
				bytes = mScreenShotTexture.EncodeToPNG();
			}

			//パスに画像を保存
			File.WriteAllBytes(_path, bytes);

			yield return 0;
			bytes = null;
			// Scans only after the file is written, so the gallery picks up the finished image.
			ScanMedia (_path, _imageFormat);
		}
	}



	/// <summary>
	/// 画像メディアのスキャン
	/// </summary>
	/// <param name="_path">Path.</param>
	/// <param name="ImageFormat">Image format.</param>
	public void ScanMedia(string _path, string ImageFormat="PNG")
	{
		// Calls the Java MediaScannerConnection.scanFile through the current Android activity's
		// application context, with a MIME type that matches the format.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext"))
				{
					using (AndroidJavaClass scanner = new AndroidJavaClass("android.media.MediaScannerConnection"))
					{
						if(ImageFormat == "JPEG")
						{
							scanner.CallStatic("scanFile", context, new string[] {_path},
							                   new string[] {"image/jpeg"}, null);
						}
						else
						{
							scanner.CallStatic("scanFile", context, new string[] {_path},
							                   new string[] {"image/png"}, null);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Androidで外部ストレージパスを取得
	/// </summary>
	/// <returns>The external storage dir.</returns>
	public string GetExternalStorageDir()
	{
		string path = SAVE_DIR_ANDROID;
		using (AndroidJavaClass jc = new AndroidJavaClass("android.os.Environment"))
		{
			using (AndroidJavaObject dir = jc.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
			{
				// The external storage root plus /DCIM/Camera/ replaces the serialized default.
				// The folder is created if it is missing.
				path = dir.Call<string>("toString")+"/DCIM/Camera/";
				if (!Directory.Exists (path)) {
					Directory.CreateDirectory (path);
				}
			}
		}

		return path;
	}

	// Wait Until Finishing Writing Tempolary Screenshot
	private IEnumerator WaitUntilFinishedWriting(System.Action callback)
	{
		// Polls once per frame until the last capture file exists, then runs the callback.
		while (!File.Exists (mTexturePath)) {
			Debug.Log (">>>>> Temporary Screenshot have not been written yet.");
			yield return null;
		}
		Debug.Log (">>>> Temporary Screenshot have been Written.");
		callback ();
	}

	private void DidImageWriteToAlbum(string errorDescription)
	{
		// Logs the given description when no capture path is set or the file is not on disk.
		if (mTexturePath.Length > 0 && File.Exists(mTexturePath)) {
		} else {
			Debug.Log(">>>>> An Error Occured. Error Description is..." + errorDescription);
		}
	}

	private void DidImagePath(string _path)
	{
		mCameraRollPath = _path;
	}

	public void ShowScreenShot(bool _flg,int _width = -1 , int _height = -1)
	{
		//スクショ完了フラグを初期化
		mCompleteScreenShot = false;

		//スクショ用テクスチャのサイズを更新
		// The texture of the last call is freed first, since Texture2D memory is not reclaimed by
		// garbage collection alone.
		Destroy(mScreenShotTexture);
		// A size of zero or less falls back to the screen's size on that axis. For example,
		// (540,-1) on a 1080x1920 screen gives 540x1920.
		if (_width > 0 ||
		    _height > 0) {
			mScreenShotTexture = new Texture2D( 
			                                         _width <= 0 ?Screen.width  : _width , 
			                                         _height  <= 0 ? Screen.height : _height, TextureFormat.RGB24, false);
		} else {
			mScreenShotTexture = new Texture2D( 
			                                         Screen.width , 
			                                         Screen.height, TextureFormat.RGB24, false);
		}

		// mCompleteScreenShot stays false until this coroutine finishes, so callers can poll
		// IsCompleteScreenShot.
		StartCoroutine (_ShowScreenShot (_flg));
	}

	private IEnumerator _ShowScreenShot(bool _flg)
	{
		if (_flg) {
			yield return new WaitForEndOfFrame ();
			// Reads into the texture just sized by ShowScreenShot and saves a JPEG, which also
			// updates mTexturePath.
			ScreenShot(ref mScreenShotTexture, "JPG");
			// The extra wait gives the capture started above, which itself waits for end of frame,
			// its chance to fill the texture before it is displayed.
			yield return new WaitForEndOfFrame ();

			if(mScreenShotTexture == null)
			{
				Debug.Log("mScreenShotTexture == null");
			}
			else
			{
				mScreenShotObject.renderer.material.mainTexture = mScreenShotTexture;
				// Height is IMAGE_HEIGHT*0.1 and width keeps the texture's aspect ratio. For
				// example, with 480 and a 540x960 texture, z = 48 and x = 48*0.5625 = 27.
				mScreenShotObject.transform.localScale = new Vector3(IMAGE_HEIGHT*0.1f*(mScreenShotTexture.width/(float)mScreenShotTexture.height),1f,IMAGE_HEIGHT*0.1f);
			}
		}
		// Passing false only hides the display object, without capturing.
		mScreenShotObject.SetActive (_flg);
		mCompleteScreenShot = true;
	}

	public void ShareScreenShot()
	{
		// The message language comes from Define.IsEnglishLanguage. The image shared is whatever
		// file mTexturePath names from the last capture.
		if (! Define.IsEnglishLanguage ()) {
			SocialConnector.Share ("俺に引けないテーブルクロスはない" + Environment.NewLine + "なぜ引くかって？そこにテーブルクロスがあるから。"
			                       + Environment.NewLine
			                       , "https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.tableclothpull", mTexturePath);
		} else {
			SocialConnector.Share ("There's no tablecloth I can't pull!!" + Environment.NewLine
			                       , "https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.tableclothpull", mTexturePath);
		}
	}


	public void ShareScreenShot(string _text,string _url)
	{
		SocialConnector.Share (_text+ Environment.NewLine, _url, mTexturePath);
	}

	public void SetScaleThumbnail(Vector2 _scale)
	{
		// Multiplies the current scale, so repeated calls compound. For example, (27,1,48) scaled
		// by (0.5,2) becomes (13.5,1,96). CalcManager.mCalcVector3 serves only as scratch space
		// here.
		CalcManager.mCalcVector3 = mScreenShotObject.transform.localScale;
		CalcManager.mCalcVector3.x *= _scale.x;
		CalcManager.mCalcVector3.z *= _scale.y;
		mScreenShotObject.transform.localScale = CalcManager.mCalcVector3;
	}

	/// <summary>
	/// 言語判別
	/// </summary>
	/// <returns><c>true</c>, if english language was ised, <c>false</c> otherwise.</returns>
	public static bool IsEnglishLanguage()
	{
		//端末の言語取得(Androidの日本語端末はja-jpで、iphoneの日本語端末はjapaneseで判定。)
		string language = Application.systemLanguage.ToString();
		// Every system language other than Japanese counts as English.
		return "Japanese" != language;
	}

	public void ClickScreenShotYesButton(){
		// Clears the pause before sharing and hiding the dialog and preview.
		StateBaseClass.SetPauseFlg (StateBaseClass.PAUSE_LEVEL.NONE);
		SocialConnector.Share ("『消しゴム落とし』が懐かしの人気キャラ達と夢のコラボレーション！"+ Environment.NewLine +
			"現在 ピクセルスーパースターズをプレイ中！"+ Environment.NewLine , 
			"https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.pixelsuperstars", mTexturePath);
		mScreenShotObject.SetActive (false);
		mDialogObject.SetActive (false);
	}

	public void ClickScreenShotNoButton(){
		mScreenShotObject.SetActive (false);
		mDialogObject.SetActive (false);
		StateBaseClass.SetPauseFlg (StateBaseClass.PAUSE_LEVEL.NONE);
	}

	public bool IsCompleteScreenShot()
	{
		return mCompleteScreenShot;
	}

	private void DebugInit()
	{
		if(TEST)
		{
			// The debug font size is 5% of the screen width, for example 54 on a 1080-wide screen.
			mFontSize = (int)(Screen.width * FONT_SIZE);
		}
	}

	/// <summary>
	/// GUIの描画
	/// </summary>
	private void OnGUI()
	{
		
		// The debug buttons are drawn only when TEST is set.
		if(!TEST)
		{
			return;
		}
			GUILayout.BeginVertical("DebugArea");

		if(mShowScreenShot)
		{
			// The buttons start 10% of the screen height down while a shot is shown, and 35% down
			// otherwise.
			GUILayout.Space(Screen.height * SPACE_SIZE*10);
		}else{
			GUILayout.Space(Screen.height * SPACE_SIZE*35);
		}

		GUILayout.BeginHorizontal("Area");
		GUILayout.Space(Screen.height * BUTTON_MARGIN);

		GUILayout.BeginVertical("Button");
		// Toggles between one take-shot button and a pair of hide and share buttons.
		// mShowScreenShot tracks which set is showing.
		if(mShowScreenShot)
		{
			if(GUILayout.Button("<size=" + mFontSize + "><b>スクショ非表示</b></size>", 
			                    GUILayout.Width(Screen.width * BUTTON_SIZE_W),
			                    GUILayout.Height(Screen.height * BUTTON_SIZE_Y)))
			{
				ShowScreenShot(false);
				mShowScreenShot = false;
			}
			GUILayout.Space(Screen.height * SPACE_SIZE);
			if(GUILayout.Button("<size=" + mFontSize + "><b>シェアする</b></size>", 
			                    GUILayout.Width(Screen.width * BUTTON_SIZE_W),
			                    GUILayout.Height(Screen.height * BUTTON_SIZE_Y)))
			{
				ShareScreenShot();
			}
			GUILayout.Space(Screen.height * SPACE_SIZE);
		}else{
			if(GUILayout.Button("<size=" + mFontSize + "><b>スクショ撮影</b></size>", 
				GUILayout.Width(Screen.width * BUTTON_SIZE_W),
				GUILayout.Height(Screen.height * BUTTON_SIZE_Y)))
			{
				mShowScreenShot = true;
				ShowScreenShot(true);
			}
			GUILayout.Space(Screen.height * SPACE_SIZE);
		}
		
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
	}


	[SerializeField]
	[Label("ダイアログのオブジェクト")]
	private GameObject mDialogObject = null;

	[SerializeField]
	[Label("SS表示用オブジェクト")]
	private GameObject mScreenShotObject = null;

	[Label("保存先:Android")]
	[SerializeField]
	private string SAVE_DIR_ANDROID = "../../../../DCIM/Camera/";

	[SerializeField]
	[Label("保存先:iOS")]
	private string SAVE_DIR_IOS = string.Empty;

	[Label("保存先:Editor")]
	[SerializeField]
	private string SAVE_DIR_EDITOR = "/Users/devuser/Desktop";

	[Label("保存名")]
	[SerializeField]
	private string SAVE_NAME = "img_[count]_[time]";

	[Label("タイムスタンプ")]
	public string TIME_STAMP_FORMAT = "yyyy_MM_dd_HH_mm_ss";

	[Label("画像の縦幅")]
	[SerializeField]
	private float IMAGE_HEIGHT = 480.0f;

	[SerializeField]
	[Label("テスト")]
	private bool TEST = true;

	//デバッグ用
	private int mFontSize;
	private bool mShowScreenShot = false;
	/// <summary>
	/// The debug layout sizes are fractions of screen width or height.
	/// </summary>
	private float BUTTON_SIZE_W = 0.5f;
	private float BUTTON_SIZE_Y = 0.05f;
	private float SPACE_SIZE = 0.01f;
	private float BUTTON_MARGIN = 0.1f;
	private float FONT_SIZE = 0.05f;

	private string mCameraRollPath;

	private string mTexturePath;
	private string mSaveDirPath = string.Empty;
	private string mTimeStamp = string.Empty;
	/// <summary>
	/// Reset in Initialize and increased by one on each GetNextName call.
	/// </summary>
	private int mSaveCount;

	/// <summary>
	/// Shared between ShowScreenShot, which sizes it, and the capture coroutines, which fill it. If
	/// it is null, a capture creates one at screen size.
	/// </summary>
	private Texture2D mScreenShotTexture;
	/// <summary>
	/// Starts true, so a poll before any capture does not wait.
	/// </summary>
	private bool mCompleteScreenShot = true;//スクショ完了フラグ
}
