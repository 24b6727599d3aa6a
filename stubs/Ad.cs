// Stand-in for the ad network's script on the scene's "Ad" object: no ad is fetched; a requested
// interstitial counts as loaded, and showing a loaded one prints it.
using UnityEngine;

public class Ad : MonoBehaviour
{
    public bool loaded;
    public int shown;

    public void RequestInterstitial() => loaded = true;

    public void ShowInterstitial()
    {
        if (!loaded) return;
        loaded = false;
        shown++;
        System.Console.WriteLine("Ad: interstitial shown");
    }
}
