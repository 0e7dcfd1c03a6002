/*
 * Shows the Japanese or English sprite on the Image of the same object, chosen by language number,
 * and resizes the Image to the sprite's native size.
 */
using UnityEngine.UI;
using UnityEngine;

//Imageにつけてローカライズした画像をアタッチする
public class LocalizeUIImage
:LocalizeUI
{
	[SerializeField]
	private Sprite Image_JP;
	[SerializeField]
	private Sprite Image_EN;
	private Image m_Target;

	private void Awake()
	{
		m_Target = GetComponent<Image>();
	}

	public override void OnLocalize(int languagenum = 0)  
	{
		var sp = SelectSp(languagenum);

		m_Target.SetSprite( sp);
		m_Target.SetNativeSize();  
	}

	private Sprite SelectSp(int _langnum)
	{
		Sprite sp = Image_JP;
		// Any number other than 1 gives the Japanese sprite.
		if(_langnum==1)
		{
			return Image_EN;
		}
		return sp;
	}

}
