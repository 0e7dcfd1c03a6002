/*
 * Fills a cup with a drink and spills it when the cup tips over. Start picks the drink material:
 * either the one named by juiceList, or a random one that is then written back into juiceList.
 * Each frame FallCheck tests the tilt. The first time the tilt passes FALL_ROT, it hides the drink
 * mesh and spawns an overflow effect tinted with that drink's colour, and isFall stops any further
 * checks.
 */
using UnityEngine;
/// <summary>
/// 水コップオブジェクト
/// </summary>
public class CupWater : MonoBehaviour {

	/// <summary>
	/// The enum values are used as indices into both colorList and mEffectColor, so their order has
	/// to line up with those arrays.
	/// </summary>
	public enum JuiceList {
		Water,      // 0
		Orrange,    // 1
		Lemon,      // 2
		Coffee,     // 3
		WhiteWine,  // 4
		RedWine     // 5
	}

	// 水エフェクト
	public ParticleSystem waterOverflowEffect = null;
	// 水オブジェクトのレンダラー
	public MeshRenderer waterRenderer = null;
	// 飲み物のマテリアル
	public Material[] colorList = null;

	// 色を選択するオブジェクト
	public bool isFixingColor = false;
	public JuiceList juiceList = JuiceList.Water;

	// エフェクトの色
	private Color[] mEffectColor = {
		new Color(139f/255.0f, 216f/255.0f, 1f, 1f),
		new Color(210f/255.0f, 160f/255.0f, 0f, 1f),
		new Color(255f/255.0f, 255f/255.0f, 100f/255.0f, 1f),
		new Color(255f/255.0f, 255f/255.0f, 116f/255.0f, 1f),
		new Color(255f/255.0f, 255f/255.0f, 100f/255.0f, 1f),
		new Color(255f/255.0f, 0/255.0f, 153f/255.0f, 1f)
	};

	// 落下フラグ
	private bool isFall = false;
	// 落ちる角度
	private readonly float FALL_ROT = 50.0f;

	/// <summary>
	/// スタート用
	/// </summary>
	void Start () {
		if(isFixingColor)
		{
			waterRenderer.material = colorList[(int)juiceList];
		}
		else
		{
			// The random index picks the material and the drink, so the spill colour below matches.
			int juice = UnityEngine.Random.Range(0 , colorList.Length);
			waterRenderer.material = colorList[juice];
			juiceList = (JuiceList)juice;
		}
	}
	
	/// <summary>
	/// アップデート時に呼ばれます
	/// </summary>
	void Update () {
		// 落下判定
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
		
		// 落ちていたらエフェクト生成、水オブジェクトを消し、落下フラグを上げる
		if( (TransformExtension.GetNegativeNumberRotation(this.transform).x >= FALL_ROT
		     && TransformExtension.GetNegativeNumberRotation(this.transform).x <= 360.0f - FALL_ROT )
		   || (TransformExtension.GetNegativeNumberRotation(this.transform).z >= FALL_ROT
		    && TransformExtension.GetNegativeNumberRotation(this.transform).z <= 360.0f - FALL_ROT ) ) {
			// 水オブジェクトを切る
			waterRenderer.enabled = false;
			// オーバーフローエフェクト生成
			ParticleSystem effect = (ParticleSystem) Instantiate(waterOverflowEffect);
			effect.startColor = mEffectColor[(int)juiceList];
			// The effect is placed one unit along the cup's local up axis from its position. With
			// FALL_ROT at 50, an x of 60 or 300 counts as fallen, while 40 or 320 does not.
			effect.transform.position = gameObject.transform.position + transform.up;
			// 落下フラグをtrueに
			isFall = true;
		}
	}


}
