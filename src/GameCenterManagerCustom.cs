/*
 * Wraps GameCenterManager calls for achievements and leaderboards behind one persistent instance.
 * Awake initializes GameCenterManager only for the first instance, and Start records whether the
 * device language is Japanese. Achievements can be reported either by index into a fixed ID table
 * or by raw name, and scores by index into the leaderboard ID arrays set in the Inspector.
 * IsConnect returns true, so the show methods go ahead without any connection check. A static
 * editor helper pulls achievement names out of ids.xml into a text file.
 */
using UnityEngine;
using System.IO;

public class GameCenterManagerCustom : MonoBehaviour {
    //言語(0:日本語、1:その他)
    private int mLanguage;

    //使用するリーダーボードのID
    public string[] ANDROID_LEADERBOARD_ID;

    public string[] IOS_LEADERBOARD_ID;

    //Googleから発行される実績のID
    private string[] ACHIEVEMENT_ID =
    {
        //星を全部取得達成
        "strikegate.Get.9.mission.stars",
        "strikegate.Get.18.mission.stars",
        "strikegate.Get.27.mission.stars",
        "strikegate.Get.36.mission.stars",
        "strikegate.Get.45.mission.stars",
        "strikegate.Get.54.mission.stars",
        "strikegate.Get.63.mission.stars",
        "strikegate.Get.72.mission.stars",
        "strikegate.Get.81.mission.stars",
        "strikegate.Get.90.mission.stars",
        "strikegate.Get.99.mission.stars",
        "strikegate.Get.108.mission.stars",
        "strikegate.Get.117.mission.stars",
        "strikegate.Get.126.mission.stars",
        "strikegate.Get.135.mission.stars",
        "strikegate.Get.144.mission.stars",
        "strikegate.Get.153.mission.stars",
        "strikegate.Get.162.mission.stars",
        "strikegate.Get.171.mission.stars",
        "strikegate.Get.180.mission.stars",
        "strikegate.Get.189.mission.stars",
        "strikegate.Get.198.mission.stars",
        "strikegate.Get.207.mission.stars",
        "strikegate.Get.216.mission.stars",
        "strikegate.Get.225.mission.stars",
        "strikegate.Get.234.mission.stars",
        "strikegate.Get.243.mission.stars",
        "strikegate.Get.252.mission.stars",
        "strikegate.Get.261.mission.stars",
        "strikegate.Get.270.mission.stars",

        //ミッションプレイ回数
        "strikegate.Play.5.missions",
        "strikegate.Play.10.missions",
        "strikegate.Play.15.missions",
        "strikegate.Play.20.missions",
        "strikegate.Play.30.missions",
        "strikegate.Play.40.missions",
        "strikegate.Play.50.missions",
        "strikegate.Play.60.missions",
        "strikegate.Play.70.missions",
        "strikegate.Play.80.missions",
        "strikegate.Play.90.missions",
        "strikegate.Play.100.missions",
        "strikegate.Play.120.missions",
        "strikegate.Play.140.missions",
        "strikegate.Play.160.missions",
        "strikegate.Play.180.missions",
        "strikegate.Play.200.missions",
        "strikegate.Play.250.missions",
        "strikegate.Play.300.missions",
        "strikegate.Play.350.missions",
        "strikegate.Play.400.missions",
        "strikegate.Play.450.missions",
        "strikegate.Play.500.missions",
        "strikegate.Play.600.missions",
        "strikegate.Play.700.missions",
        "strikegate.Play.800.missions",
        "strikegate.Play.900.missions",
        "strikegate.Play.1000.missions",
        
        //永久ミッションクリア
        "strikegate.Clear.3.endless",
        "strikegate.Clear.5.endless",
        "strikegate.Clear.7.endless",
        "strikegate.Clear.10.endless",
        "strikegate.Clear.15.endless",
        "strikegate.Clear.20.endless",
        "strikegate.Clear.25.endless",
        "strikegate.Clear.30.endless",
        "strikegate.Clear.35.endless",
        "strikegate.Clear.40.endless",
        "strikegate.Clear.45.endless",
        "strikegate.Clear.50.endless",
        "strikegate.Clear.55.endless",
        "strikegate.Clear.60.endless",
        "strikegate.Clear.65.endless",
        "strikegate.Clear.70.endless",
        "strikegate.Clear.75.endless",
        "strikegate.Clear.80.endless",
        "strikegate.Clear.85.endless",
        "strikegate.Clear.90.endless",
        "strikegate.Clear.95.endless",
        "strikegate.Clear.100.endless"
    };

    private static GameCenterManagerCustom instance_ = null;

    void Awake()
    {
        if (null == instance_)
        {
            instance_ = this;
            // Only the instance that survives runs this, so duplicates created in later scenes do
            // not initialize again.
            GameCenterManager.init();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Compares the name of the SystemLanguage enum value, so every language other than
        // Japanese maps to 1.
        if (Application.systemLanguage.ToString() == "Japanese")
        {
            mLanguage = 0;
        }
        else
        {
            mLanguage = 1;
        }
    }

    public static GameCenterManagerCustom instance
    {
        get
        {
            return instance_;
        }
    }

    //接続
    public void Connect()
    {
    }

    //切断
    public void DisConnect()
    {
    }

    public bool IsConnect()
    {
        return true;
    }

    //実績表示
    public void ShowAchivement()
    {
        if (IsConnect())
        {
            GameCenterManager.showAchievements();
        }
        else
        {

        }
    }

    //リーダーボード表示
    public void ShowLeaderBoard()
    {
        if (IsConnect())
        {
            
        }
    }

    public void ShowLeaderBoard(int _idIndex)
    {
        if (IsConnect())
        {
            
        }
    }

    //リーダーボード送信
    public void SubmitLeaderBoard(int _idIndex,int _score)
    {
        // Only the upper bound is checked, so a negative _idIndex throws when the array is
        // indexed. Scores are sent only through the iOS ID array; the Android array is only
        // bounds-checked, so an index past both arrays logs the message twice.
        if (_idIndex < IOS_LEADERBOARD_ID.Length)
        {
            GameCenterManager.reportScore(_score, IOS_LEADERBOARD_ID[_idIndex]);
        }
        else
        {
            Debug.Log("Nothing LeaderBoard");
        }
        if (_idIndex < ANDROID_LEADERBOARD_ID.Length)
        {

        }
        else
        {
            Debug.Log("Nothing LeaderBoard");
        }
    }

    //実績送信
    public void ReportAchievement(int _idIndex)
    {
        // For example, index 30 reports the first play-count entry, while 80 or more only logs;
        // negative indices are not caught here either.
        if (_idIndex < ACHIEVEMENT_ID.Length)
        {
            GameCenterManager.registerAchievement(ACHIEVEMENT_ID[_idIndex]);
        }
        else
        {
            Debug.Log("Nothing Achievement");
        }
    }

    public void ReportAchievement(string _achievementName)
    {
        // The name goes straight through with no lookup in ACHIEVEMENT_ID.
        GameCenterManager.registerAchievement(_achievementName);
    }

    //ids.xmlから実績のリストを取得(エディタでのみ動作)
    public static void OutPutAchievementString()
    {
        string filePath = Application.dataPath + "/Plugins/Android/res/values/ids.xml";
        // Splits on '\n' only, so a trailing '\r' from CRLF files stays on each line.
        string[] t_read_text = File.ReadAllText(filePath).Split('\n');

        filePath = Application.dataPath + "/Manager/GoogleManager/achievementdata.txt";

        // The writer creates achievementdata.txt or overwrites an existing one.
        StreamWriter t_sr = new StreamWriter(filePath);

        for (int i = 0; i < t_read_text.Length; i++)
        {
            // Splitting on double quotes leaves quoted values as separate pieces:
            // name="achievement_abc" gives name= and achievement_abc, and only the second is
            // written, as "achievement_abc", ready to paste into a string array.
            showText = t_read_text[i].Split(KUGIRI_STR, System.StringSplitOptions.RemoveEmptyEntries);

            for (int j = 0; j < showText.Length; j++)
            {
                if (showText[j].IndexOf("achievement_") >= 0)
                {
                    t_sr.WriteLine("\"" + showText[j] + "\",");   
                }
            }
        }

        // Flush and Close run after the loop so every buffered line reaches the file.
        t_sr.Flush();
        t_sr.Close();
    }

    private static string[] CHECK_STRING;

    /// <summary>
    /// Separator array for Split; RemoveEmptyEntries drops the empty piece between adjacent quotes.
    /// </summary>
    private static string[] KUGIRI_STR = { "\"" };

    /// <summary>
    /// Static scratch buffer reused for each line's pieces by OutPutAchievementString.
    /// </summary>
    private static string[] showText;
}
