// Stand-in for the ad service, which is not rebuilt here: each call prints the ad it would show.
using System;

public class AdsManager {
    public static AdsManager Instance = new AdsManager();

    public void ShowBannerAtTop() { Console.WriteLine("ad: banner at top"); }
    public void HideBanner() { Console.WriteLine("ad: banner hidden"); }
    public void ShowInterstitial() { Console.WriteLine("ad: interstitial"); }
    public void ShowUnityHeyzappApplovinAdmobStartapp() { Console.WriteLine("ad: interstitial from the ad networks"); }
}
