/*
 * Sets the Text on the same object to its Japanese or English string, chosen by language number.
 */
using UnityEngine.UI;
using UnityEngine;

//Textにつけてローカライズした文字列を設定する
public class LocalizeUIText
:LocalizeUI
{
	[SerializeField]
	private string Text_JP;
	[SerializeField]
	private string TEXT_EN;

	private Text m_Target;

	private void Awake()
	{
		m_Target = GetComponent<Text>();
	}

	public override void OnLocalize(int languagenum = 0)  
	{
		var text = SelectText( languagenum);
		m_Target.text = text;
		m_Target.SetNativeSize();
	}

	private string SelectText(int _langnum)
	{
		string text = Text_JP;
		// Only 1 selects English; 0 or any other number keeps the Japanese string.
		if(_langnum==1)
		{
			text = TEXT_EN;
		}
		return text;
	}

}
