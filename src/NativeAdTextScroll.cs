/*
 * Scrolls a Text leftward when its content is wider than its rect, after an initial delay, and
 * brings it back in from the right edge once it has fully left. Enabling the object or changing
 * the text puts it back at the x recorded in Awake and restarts the delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeAdTextScroll : MonoBehaviour
{
    [Header("タイトルテキスト")]
    [SerializeField]
    private Text mText;

    [Header("スクロール速度")]
    [SerializeField]
    private float SCROLL_SPEED;

    [Header("初期遅延時間")]
    [SerializeField]
    private float START_INTERVAL = 0.0f;

    private float mTextLength = 0.0f;

    private float mPosXDef = 0.0f;

    private float mStartInterval = 0.0f;

    private string mShowText = null;
    // Use this for initialization
    void Awake()
    {
        // Recorded once, so every reset returns to the layout's starting x.
        mPosXDef = mText.rectTransform.localPosition.x;
    }

    void OnEnable()
    {
        mStartInterval = START_INTERVAL;
        mShowText = mText.text;
        mText.rectTransform.localPosition = new Vector3(mPosXDef, 0.0f, mText.rectTransform.localPosition.z);
    }
    // Update is called once per frame
    void Update()
    {
        if (mShowText != mText.text)
        {
            mStartInterval = START_INTERVAL;
            mShowText = mText.text;
            mText.rectTransform.localPosition = new Vector3(mPosXDef, 0.0f, mText.rectTransform.localPosition.z);
            return;
        }

        // Text that fits its rect never scrolls and stays where the last reset put it.
        if (mText.preferredWidth < mText.rectTransform.rect.width)
        {
            return;
        }

        if (mStartInterval >= 0.0f)
        {
            mStartInterval -= Time.deltaTime;
            return;
        }

        //-が左方向
        mText.rectTransform.Translate(-SCROLL_SPEED * Time.deltaTime, 0.0f, 0.0f);
        //移動距離;

        if (mText.rectTransform.localPosition.x - mPosXDef <= -mText.preferredWidth)
        {
            // For example, with mPosXDef 0, preferred width 500 and rect width 200, the text jumps
            // to x 200 once it reaches -500.
            mText.rectTransform.localPosition = new Vector3(mText.rectTransform.rect.width, 0.0f, mText.rectTransform.localPosition.z);
        }

    }
}
