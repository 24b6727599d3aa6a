/*
 * Holds the in-game panels. ActiveGUI and DeactivateGUI switch GUIs entries by object name, and
 * SkipUI can hide a shown panel again after 1.5 seconds. The class also fills the place, blood and
 * destroyed-name texts. SetPlace schedules an interstitial ad one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameGUI : MonoBehaviour
{
    public Text LosePlace;
    public Text GiveBlood;
    public Text DestroyName;
    public GameObject[] GUIs;
    void Start()
    {
        SetDestroyName("Max");
    }
    public void ActiveGUI(string s, bool skip)
    {
        for (int i = 0; i < GUIs.Length; i++)
        {
            // Only the first panel with a matching name is changed, and an unknown name does
            // nothing.
            if (GUIs[i].name == s)
            {
                GUIs[i].SetActive(true);
                if (skip)
                {
                    StartCoroutine(SkipUI(GUIs[i]));
                }
                break;
            }

        }
    }
    public void DeactivateGUI(string s)
    {
        for (int i = 0; i < GUIs.Length; i++)
        {
            if (GUIs[i].name == s)
            {
                GUIs[i].SetActive(false);
                break;
            }

        }
    }
    public void SetPlace(int p)
    {
        LosePlace.text = string.Empty + p;
        // Invoke finds AdOn by its name string, so renaming that method stops the ad call.
        Invoke("AdOn", 1f);
    }
    public void SetBlood(int p)
    {
        // Finds the text by its scene object name on each call.
        GameObject.Find("dloodtext").GetComponent<Text>().text = "+" + p;
    }
    public void SetDestroyName(string s)
    {
        DestroyName.text = s;
    }
    public void AdOn()
    {
        GameObject.Find("Ad").GetComponent<Ad>().RequestInterstitial();
        GameObject.Find("Ad").GetComponent<Ad>().ShowInterstitial();
    }
    public IEnumerator SkipUI(GameObject g)
    {
        yield return new WaitForSeconds(1.5f);
        g.SetActive(false);
    }
}
