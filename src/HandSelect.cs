/*
 * Shows one hand choice on the selection screen, with its name in the current language and its
 * unlock price, and hides the lock, price and fade overlays when GameManager.isUnlockHand[mHandNo]
 * is set. DeleteLockImage hides the same overlays on demand. Hand switches both sprites between
 * the "Gur_" and "Par_" sets for this mHandNo.
 */
using UnityEngine;

public class HandSelect : MonoBehaviour
{
	public StageSelectScene mStageSelectScene;
	public NumberSpriteManager mPriceText;
	public tk2dSprite mHandRight;
	public tk2dSprite mHandLeft;
	public GameObject mLockImage;
	public GameObject mFadeImage;
	public TextMesh mNameText;
	public string mHandName;
	public string mHandNameEnglish;

	public int mHandNo = 0;
	public int mReleasePoint;

	// Use this for initialization
	void Start ()
	{
		if(!Define.IsEnglishLanguage())
		{
			mNameText.text = mHandName;
		}
		else
		{
			mNameText.text = mHandNameEnglish;
		}

		// The price is always written here, even when the overlays below hide it at once.
		mPriceText.SetNumber(mReleasePoint.ToString(),-1,-1,NumberSpriteManager.FONT_TYPE.MAX);
		
		if(SingletonMonoBehaviour<GameManager>.Instance.isUnlockHand[mHandNo])
		{
			mLockImage.gameObject.SetActive(false);
			mPriceText.gameObject.SetActive(false);
			mFadeImage.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void DeleteLockImage()
	{
		mLockImage.SetActive(false);
		mPriceText.gameObject.SetActive(false);
		mFadeImage.gameObject.SetActive(false);
	}

	public void Hand(bool isHand = false)
	{
		if(isHand)
		{
			// The left sprite first tries the "_1" variant and falls back to "_0" when SetSprite
			// returns false, while the right sprite always uses "_0". For example, mHandNo 2 with
			// isHand true tries "Gur_2_1" and then "Gur_2_0" on the left.
			if(!mHandLeft.SetSprite("Gur_" + mHandNo.ToString() + "_1"))
			{
				mHandLeft.SetSprite("Gur_" + mHandNo.ToString() + "_0");
			}
			mHandRight.SetSprite("Gur_" + mHandNo.ToString() + "_0");
		}
		else
		{
			if(!mHandLeft.SetSprite("Par_" + mHandNo.ToString() + "_1"))
			{
				mHandLeft.SetSprite("Par_" + mHandNo.ToString() + "_0");
			}
			mHandRight.SetSprite("Par_" + mHandNo.ToString() + "_0");
		}
	}

	private void HandSelectLock()
	{
		mStageSelectScene.SelectHand();
	}
}
