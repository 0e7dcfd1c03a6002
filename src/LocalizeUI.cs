/*
 * Enabled instances join a shared list and show the device language on Start and on later
 * re-enables; Localize pushes a language number to all of them.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
public abstract class LocalizeUI
:MonoBehaviour
{

	public static List<LocalizeUI> m_LocalizeList = new List<LocalizeUI>();

	private static int LanguageNum = 0;

	private bool m_isStart;

	private void Start()
	{
		m_isStart = true;
		LanguageNum = Define.IsEnglishLanguage () ? 1 : 0;
		OnLocalize( LanguageNum);  
	}

	private void OnEnable()
	{
		m_LocalizeList.Add(this);
		// OnEnable runs before Start on first activation, so Start does the first update.
		if(!m_isStart) return;
		LanguageNum = Define.IsEnglishLanguage () ? 1 : 0;
		OnLocalize( LanguageNum );  
	}

	public static void Localize()
	{
		LanguageNum = Define.IsEnglishLanguage () ? 1 : 0;
		// The number is flipped before broadcast: 1 when the device language is not English, 0
		// when it is.
		LanguageNum=LanguageNum==0? 1 : 0;
		foreach ( LocalizeUI ui in m_LocalizeList) {

			ui.OnLocalize( LanguageNum);  
		}
	}

	public abstract void OnLocalize(int languagenum=0);

	private void OnDisable()
	{
		m_LocalizeList.Remove(this);
	}
}
