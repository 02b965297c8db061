/*
 * Picks one ad action when the object starts, based on loadtype and on the device's natural
 * orientation as read through Android Java interop. Values 0 and 3 destroy the banner, 1 loads a
 * top-centred smart banner, and any other value loads an interstitial. Each frame, Update checks
 * the natural orientation again for loadtype 0 and, on a naturally portrait device, schedules a
 * delayed banner destroy. The orientation check calls Android APIs, so it needs an Android player.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class advertisement : MonoBehaviour 
{
    /// <summary>
    /// Undefined screen orientation
    /// </summary>
    public static int ORIENTATION_UNDEFINED = 0;
    /// <summary>
    /// Represents a portait screen orientation
    /// </summary>
    public static int ORIENTATION_PORTRAIT = 1;

    /// <summary>
    /// Represents a landscape screen orientation
    /// </summary>
    public static int ORIENTATION_LANDSCAPE = 2;

    /// <summary>
    /// These mirror the values Android's Display.getRotation returns: 0, 1, 2 and 3 stand for 0,
    /// 90, 180 and 270 degrees.
    /// </summary>
    public static int ROTATION_0 = 0;
    public static int ROTATION_180 = 2;
    public static int ROTATION_270 = 3;
    public static int ROTATION_90 = 1;
    /// <summary>
    /// GetDeviceDefaultOrientation only ever returns PORTRAIT (0) or LANDSCAPE (2), and callers
    /// compare its result against these.
    /// </summary>
    public static int PORTRAIT_UPSIDEDOWN = 1;
    public static int LANDSCAPE = 2; 
    public static int LANDSCAPE_LEFT = 3;
    public static int PORTRAIT = 0;

    /// <summary>
    /// Chooses the Start branch: 0 or 3 destroys the banner, 1 loads a banner, and any other value
    /// loads an interstitial.
    /// </summary>
    public int loadtype=0;
    public static int loadagain=-1;

    /// <summary>
    /// These are filled together on the first orientation query and then reused by later calls.
    /// </summary>
    private AndroidJavaObject mConfig;
    private AndroidJavaObject mWindowManager;

	// Use this for initialization
	void Start () 
    {
        print("ad counted");
		loadagain=loadagain+1;
        print("ad loaded");

       AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID");
        if(loadtype==0)
        {
               
            AdmobAd.Instance().DestroyBannerAd();
        }
        else if(loadtype==1)//banner peeking looks fine both
        {
            // A naturally landscape device gets the landscape smart banner.
            if(GetDeviceDefaultOrientation() == LANDSCAPE)
            {
                AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Type_SmartBanner_InLandscape, AdmobAd.AdLayout.AdPosition_TOP_CENTER, false);
            }
            else
            {
                AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Type_SmartBanner, AdmobAd.AdLayout.AdPosition_TOP_CENTER, false);
            }
        }
       
        else if(loadtype==3)
        {
                 
            AdmobAd.Instance().DestroyBannerAd();
        }
        else//interstisional ads
        {
                if(GetDeviceDefaultOrientation() == LANDSCAPE)
                {
                    AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
                    AdmobAd.Instance().LoadInterstitialAd();
                }
                else
                {
                    AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
                    AdmobAd.Instance().LoadInterstitialAd();
                }

        }
		loadagain=0;
	}

    void Update()
    {
        if (loadtype == 0)
        {
            if (GetDeviceDefaultOrientation() == PORTRAIT)
            {
                StartCoroutine(WaitAndDestroyBannerAd(8));
            }
        }
    }

    IEnumerator loadsecad(float delay)
    {
        yield return new WaitForSeconds(delay);
        // After the delay, this switches to a second interstitial unit and loads it.
        AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/SECOND_INTERSTITIAL_AD_UNIT_ID");
        AdmobAd.Instance().LoadInterstitialAd();
    }

  

    IEnumerator WaitAndDestroyBannerAd(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        AdmobAd.Instance().DestroyBannerAd();
    }

    /// <summary>
    /// Works out the device's natural orientation from its current rotation and configuration, so a
    /// tablet and a phone held the same way can give different results.
    /// </summary>
    public int GetDeviceDefaultOrientation() 
    {
            if (mWindowManager == null || mConfig == null)
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject resources = currentActivity.Call<AndroidJavaObject>("getResources"))
                {
                    mWindowManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "window");
                    mConfig = resources.Call<AndroidJavaObject>("getConfiguration");
                }
            }
 
            int rotation;
            using (AndroidJavaObject display = mWindowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
                rotation = display.Call<int> ("getRotation");
            int orientation = mConfig.Get<int> ("orientation");
            // A landscape configuration at 0 or 180 degrees, or a portrait one at 90 or 270
            // degrees, means the natural orientation is landscape. For example, rotation 0 with
            // orientation 2 returns LANDSCAPE. Rotation 1 with orientation 2 falls through to
            // PORTRAIT.
            if (((rotation == ROTATION_0 || rotation == ROTATION_180) // we are in ROTATION_0 or ROTATION_180 
                && orientation == ORIENTATION_LANDSCAPE) || ((rotation == ROTATION_90 || rotation == ROTATION_270) 
                                                            && orientation == ORIENTATION_PORTRAIT)) {
                return LANDSCAPE;
            }
            return PORTRAIT;
   }
}
