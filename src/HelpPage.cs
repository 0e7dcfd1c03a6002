/*
 * Shows and hides the help panel. HelpStart activates the object, places the page off to the left,
 * slides it in and fades the backdrop in. HelpEnd reverses both tweens and slides the page off to
 * the right. Only when that move completes does CompleteHandler deactivate the object and clear
 * isButtonDown. Both fades call UpdateHandler each frame with a value between 0 and 1.
 */
using UnityEngine;

public class HelpPage : MonoBehaviour
{
    public tk2dSprite mBackImage;
    public tk2dSprite mHelpPage;

    /// <summary>
    /// Set while the close animation runs so repeated close presses start no new tweens;
    /// CompleteHandler clears it.
    /// </summary>
    bool isButtonDown = false;

    Color clearColor = Color.clear;
    Color fadeColor = new Color(1f, 1f, 1f, 0.5f);

    public void HelpStart()
    {
        // An already visible page returns early, so opening twice does not restart the slide-in.
        if (gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(true);
        // The page is reset to x = -1000 on every open, so each slide-in starts from the same
        // place.
        mHelpPage.gameObject.transform.localPosition = new Vector3(-1000f, 50f, -1f);
        Debug.Log("つかれ1");
        iTween.ValueTo(gameObject, iTween.Hash(new object[] {
            "from", 0f,
            "to", 1f,
            "time", 0.5f,
            "onupdate", "UpdateHandler"
        }));
        iTween.MoveTo(mHelpPage.gameObject, iTween.Hash(new object[] {
            "x", 0,
            "time", 0.7f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutBack
        }));
        Debug.Log("つかれ２");

    }

    public void HelpEnd()
    {
        if (isButtonDown)
        {
            return;
        }

        isButtonDown = true;

        iTween.ValueTo(gameObject, iTween.Hash(new object[] {
            "from", 1f,
            "to", 0f,
            "time", 0.5f,
            "onupdate", "UpdateHandler"
        }));
        iTween.MoveTo(mHelpPage.gameObject, iTween.Hash(new object[] {
            "x", 1000,
            "time", 0.7f,
            "islocal", true,
            "easetype", iTween.EaseType.easeInBack,
            "oncomplete", "CompleteHandler",
            "oncompletetarget", gameObject
        }));
    }

    // 値を回す
    private void UpdateHandler(float value)
    {
        // Blends from clear to half-transparent white; at value 0.5 the alpha is 0.25.
        mBackImage.color = Color.Lerp(clearColor, fadeColor, value);
    }

	void PageMoveFinish()
	{

	}

    // 終わった時の処理
    private void CompleteHandler()
    {
        isButtonDown = false;
        // Deactivating here is what lets HelpStart run again.
        gameObject.SetActive(false);
        Debug.Log("ここに来た");
    }
}
