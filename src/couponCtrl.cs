/*
 * Checks an entered coupon code against a coupon description downloaded as JSON. It reports the
 * outcome to the parent WindowCtrl through OnCouponOk(result, reward). OnChangeNick is the entry
 * point: an empty code reports 0 at once. Otherwise the getCouponLoad coroutine fetches the file,
 * checks the time window, compares the code and records the redeemed version in
 * EncryptedPlayerPrefs under "mCoupon". Result 0 means no check was made, 1 a repeat use, 2
 * success, 3 a wrong code and 4 a code outside its time window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class couponCtrl : MonoBehaviour
{
    public UILabel lbLoadCode;
    public UILabel lbNick;
    public UIInput lbCodeText;
    public WindowCtrl winCtrl;

    public void SetLoad()
    {
        lbLoadCode.text = string.Empty;
        lbCodeText.value = string.Empty;
    }

    public void onSubmit()
    {
        string s = lbLoadCode.text;

        if (string.IsNullOrEmpty(s))
        {

        }

    }




    public void OnChange()
    {
    }

    public void OnChangeNick()
    {
        string s = lbLoadCode.text;
        if (string.IsNullOrEmpty(s))
        {
            NGUITools.FindInParents<WindowCtrl>(gameObject).OnCouponOk(0, 0);
        }
        else
        {
            StartCoroutine("getCouponLoad");
        }
    }

    IEnumerator getCouponLoad()
    {
        int version = 0;
        // The base address comes from an environment variable when it is set, and from a fixed
        // fallback otherwise.
        string path = (Environment.GetEnvironmentVariable("COUPON_BASE_ADDRESS") ?? "https://coupons.example/") + "coupon_new/coupon_text.txt";
        WWW www = new WWW(path);


        yield return www;

        if (www.error == null)
        {

            Debug.LogWarning(www.text);
            JSONNode root = JSON.Parse(www.text);

            int nVersion = root["version"].AsInt;
            string nStartTime = (string)root["startTime"];
            string nEndTime = (string)root["endTime"];
            string nCoupon = (string)root["couponNumber"];
            int reward = root["rewardCoin"].AsInt;

            DateTime start = Convert.ToDateTime(nStartTime);
            DateTime end = Convert.ToDateTime(nEndTime);
            DateTime now = UnbiasedTime.Instance.Now();

            // The code is live only while start is already past and end is still ahead. With start
            // 10:00, end 12:00 and now 11:00, ts1 is -1 h and ts2 is +1 h.
            TimeSpan ts1 = start - now;
            TimeSpan ts2 = end - now;

            int result = 0;

            if (ts1.TotalSeconds < 0)
            {
                if (ts2.TotalSeconds > 0)
                {
                    string strcode = lbLoadCode.text;
                    strcode = strcode.ToLower();  //소문자로 변경.
                    if (string.Equals(strcode, nCoupon))
                    {
                        // Only the last redeemed version number is stored, so each new version can
                        // be redeemed once on this device.
                        if (EncryptedPlayerPrefs.HasKey("mCoupon"))           //해당 쿠폰번호의 중복 사용 체크.
                        {
                            int prevversion = EncryptedPlayerPrefs.GetInt("mCoupon");
                            if (prevversion == nVersion)
                            {
                                result = 1;// 이미 사용한 번호
                            }
                            else
                            {
                                result = 2;
                                EncryptedPlayerPrefs.SetInt("mCoupon", nVersion);
                            }
                        }
                        else
                        {
                            result = 2;
                            EncryptedPlayerPrefs.SetInt("mCoupon", nVersion);
                        }
                    }
                    else
                    {
                        result = 3;// 올바르지 않은 번호.
                        Debug.LogWarning(strcode);
                    }

                }
                else
                {
                    result = 4;// 사용시간 경과.
                }
            }
            else
            {
                result = 4;
            }

            Debug.LogWarning(result);
            // The reward from the file is passed for every result, not only for 2, so success is
            // told apart only by result.
            NGUITools.FindInParents<WindowCtrl>(gameObject).OnCouponOk(result, reward);
        }
        else
        {
            Utility.Log("WWW Error: " + www.error);
            NGUITools.FindInParents<WindowCtrl>(gameObject).OnCouponOk(0, 0);
            {
                yield break;
            }
        }
        www.Dispose();
    }
}
