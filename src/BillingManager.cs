/*
 * Holds in-app product settings, each pairing a SKU with a point amount, and exposes a point
 * balance kept in PlayerPrefs under PointPrefsKey. Awake keeps the first instance alive across
 * scene loads and destroys any later copy, so instance refers to that first object.
 * ShowBillingWindow scans the settings for a matching SKU.
 */
using UnityEngine;
using System;

public class BillingManager : MonoBehaviour
{
    private static BillingManager instance_ = null;

    [System.Serializable]
    public class BillingSetting
    {
        public string SKU;
        public int GetPoint;
    }

    public BillingSetting[] mBillingSettings;

    public string base64EncodedPublicKey;

    public string PointPrefsKey;

    public int ShopPoint
    {
        get
        {
            // Reads 0 when nothing has been saved under the key yet.
            return PlayerPrefs.GetInt(PointPrefsKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PointPrefsKey, value);
        }
    }

    public static BillingManager instance
    {
        get
        {
            return instance_;
        }
    }

    void Awake()
    {
        if (null == instance)
        {
            instance_ = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowBillingWindow(string _sku)
    {
        for (int i = 0; i < mBillingSettings.Length; ++i)
        {
            if (mBillingSettings[i].SKU == _sku)
            {
                return;
            }
        }
    }
}
