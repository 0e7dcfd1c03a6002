/*
 * Stage button on the select screen that decides at Start whether it is locked and shows its
 * two-digit number. It draws a frame around the stage last saved in PlayerPrefs. On a tap,
 * StageSelect stores the chosen stage in GameManager and PlayerPrefs and asks StageSelectScene to
 * start it.
 */
using UnityEngine;

public class StageSelectButton : MonoBehaviour
{
	public int stageNum;
	public GameObject mButtonFrame;
	public bool isSelect = false;
	public ScrollManager mScrollManager;
	public NumberSpriteManager numSprite;
	public StageSelectScene mStageSelectScene;
	public GameObject lockObj;

	private bool isUnlock = false;

	// Use this for initialization
	void Start ()
	{
		#region アンロック表示処理
		// Stages come in groups of three, and tNo is the first zero-based index of this stage's
		// group. For example, stageNum 5 gives 4/3 = 1, so tNo is 3, and the loop checks
		// isUnlockStage[0..2]. At least two of those flags are needed to unlock the button, while
		// stages 1 to 3 are always open.
		int tNo = Mathf.FloorToInt((stageNum - 1) / 3);
		tNo *= 3;
		if(tNo == 0)
		{
			isUnlock = true;
			lockObj.SetActive(false);
		}
		else
		{
			int count = 0;
			for (int i = tNo - 3; i < tNo; i++)
			{
				if(stageNum == 4)
				{
					Debug.Log("count");
				}

				if(SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[i])
				{
					count++;
				}
			}
			if(count >= 2)
			{
				isUnlock = true;
				lockObj.SetActive(false);
			}
			else
			{
				isUnlock = false;
				lockObj.SetActive(true);
			}
		}

		// ロックが解除された時
		if(lockObj.activeSelf == false)
		{
			// A button that is open but whose own isUnlockStage flag is not set gets the
			// "btn_stageselect_release" sprite.
			if(SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[stageNum - 1] == false)
			{
				tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
				sprite.SetSprite("btn_stageselect_release");
			}
		}
		#endregion

		// ステージ番号のセット
		numSprite.SetNumber(stageNum.ToString("00"),-1,-1,NumberSpriteManager.FONT_TYPE.MAX);

		// セーブしてある場所にフレームで囲む
		if(PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE_NO,0) + 1 == stageNum)
		{
			GameObject obj = (GameObject)Instantiate(mButtonFrame);
			obj.transform.SetParent(gameObject.transform);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// 選択したときに呼ばれる
	public void StageSelect()
	{
		// スクロール中はボタンを押せない
		if(mScrollManager.GetScrollFlg() || mScrollManager.GetScrollLength() > 5 )
			return;

		Debug.Log(stageNum.ToString() + "を選択したよ！");

		if(isUnlock)
		{
			// The stored number is zero-based, which is why the frame check in Start adds 1 back.
			SingletonMonoBehaviour<GameManager>.Instance.selectStageNo = (stageNum-1);
			PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO,SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
			mStageSelectScene.SelectStage();
		}
	}
}
