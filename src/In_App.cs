/*
 * Sets the fullgame PlayerPrefs flag from the store's purchase state at start, and sets it to 1
 * whenever a non-consumable purchase event fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class in_app : MonoBehaviour
{

    public bool internet;

    void Start()
    {
        StartCoroutine(wait());
    }


    public IEnumerator wait()
    {
        StartCoroutine(checkInternetConnection());
        // The connection check runs alongside this wait, so after one second internet holds
        // whatever the check has set by then, or false if it has not finished.
        yield return new WaitForSeconds(1f);
        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;


        // Without a connection the stored flag is left as it was.
        if (internet)
        {
            if (PurchaseManager.CheckBuyState("fullgame"))
            {
                PlayerPrefs.SetInt("fullgame", 1);
            }
            else
            {
                PlayerPrefs.SetInt("fullgame", 0);
            }
            Debug.Log("" + PlayerPrefs.GetInt("fullgame"));
        }
        else
        {
            Debug.Log("no internet");
        }
    }

    private void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        Debug.Log("Nice");
        PlayerPrefs.SetInt("fullgame", 1);
    }

    IEnumerator checkInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any request error counts as offline, not only a missing network.
        if (www.error != null)
        {
            internet = false;
        }
        else
        {
            internet = true;
        }
    }


}
