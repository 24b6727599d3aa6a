/*
 * Runs the main menu: it loads the saved name and skin into three preview images and shows the
 * coin count. On Play it logs in as a guest through the master server if needed, then asks the
 * matchmaker for games. It joins the first listed game only when that game's "v" property equals
 * the app version, and disables the play button while room access is requested. Feedback goes to
 * the Info text, which WaintAndOffText hides three seconds later.
 */
using Barebones.MasterServer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FastConnect : MonoBehaviour
{
    public string Name;
    public InputField NameField;
    public Text Info;
    public Button playbutton;
    int Coins;
    public Text coins_text;
    public int SkinsNow;
    [Space(10f)]
    public Sprite[] sikn_sprite;
    public Image[] image_skin;
    public GameObject skins;
    public GameObject menu;
    string serverVersion = string.Empty;
    void Start()
    {
        SkinsNow = PlayerPrefs.GetInt("nowskin");
        Name = PlayerPrefs.GetString("name");
        NameField.text = Name;
        // sikn_sprite needs an entry at the stored index; with no saved key GetInt returns 0, the
        // first skin.
        image_skin[0].sprite = sikn_sprite[SkinsNow];
        image_skin[0].SetNativeSize();
        image_skin[1].sprite = sikn_sprite[SkinsNow];
        image_skin[1].SetNativeSize();
        image_skin[2].sprite = sikn_sprite[SkinsNow];
        image_skin[2].SetNativeSize();
        // The coin balance is stored with a fixed offset added, so seeding the key with the offset
        // alone starts a new player at 0 coins.
        if (!PlayerPrefs.HasKey("bloodpoint"))
        {
            PlayerPrefs.SetInt("bloodpoint", 666777888);
        }
        UpdateCoins();
        // Any session left from before is ended, so Play starts from a fresh guest login.
        if (Msf.Client.Auth.IsLoggedIn) 
            Msf.Client.Auth.LogOut();
    }
    public void UpdateCoins()
    {
        // Removes the stored offset: a stored 666777938 shows as 50 coins.
        Coins = PlayerPrefs.GetInt("bloodpoint") - 666777888;
        coins_text.text = string.Empty + Coins;
    }
    public void Play()
    {
        // Names of 3 characters or fewer are rejected: "Max" (3) fails and "Maxi" (4) passes.
        if (Name.Length > 3)
        {
            if (!Msf.Client.Auth.IsLoggedIn)
            {
                Msf.Client.Auth.LogInAsGuest((accInfo, error) =>
                {
                    // A failed login shows an error, and connecting runs only if the client
                    // reports it is logged in.
                    if (accInfo == null)
                    {
                        Info.gameObject.SetActive(true);
                        Info.text = "Error connecting to server.";
                        StartCoroutine(WaintAndOffText());
                    }
                    if (Msf.Client.Auth.IsLoggedIn)
                    {
                        StartCoroutine(WaintAndConnect());
                    }
                });
            }
            else
            {
                StartCoroutine(WaintAndConnect());
            }
        }
        else
        {
            Info.gameObject.SetActive(true);
            Info.text = "Player name must be longer.";
            StartCoroutine(WaintAndOffText());
        }
        
    }
    public void ChangeName(string s)
    {
        Name = s;
        PlayerPrefs.SetString("name", Name);
    }
    public IEnumerator WaintAndOffText()
    {
        yield return new WaitForSeconds(3f);
        Info.gameObject.SetActive(false);
    }
    public IEnumerator WaintAndConnect()
    {
        yield return new WaitForSeconds(.1f);
        Msf.Client.Matchmaker.FindGames(games =>
        {
        // Only the first game in the returned list is considered.
        if (games.Count > 0)
        {
            // If the game has no "v" property, serverVersion becomes null and counts as a version
            // mismatch.
            games[0].Properties.TryGetValue("v", out serverVersion);
            if (serverVersion == Application.version)
            {
                // The button comes back after two seconds, or sooner if OnPassReceived gets no
                // packet.
                playbutton.interactable = false;
                Msf.Client.Rooms.GetAccess(games[0].Id, OnPassReceived);
                StartCoroutine(WaintAndOnButton());
            }
            else
            {
                Info.gameObject.SetActive(true);
                Info.text = "Version incompatibility with server. Try updating the app.";
                StartCoroutine(WaintAndOffText());
            }
        }
        else
        {
            Info.gameObject.SetActive(true);
            Info.text = "All servers are busy.";
            StartCoroutine(WaintAndOffText());
        }

        });
    }
    public IEnumerator WaintAndOnButton()
    {
        yield return new WaitForSeconds(2f);
        playbutton.interactable = true;
    }
    public void OpenSkins(bool b)
    {
        if (b)
        {
            skins.SetActive(true);
            menu.SetActive(false);
            UpdateCoins();
        }
        else
        {
            // Closing the panel rereads nowskin from preferences, then refreshes all three
            // previews and the coin text.
            SkinsNow = PlayerPrefs.GetInt("nowskin");
            skins.SetActive(false);
            menu.SetActive(true);
            image_skin[0].sprite = sikn_sprite[SkinsNow];
            image_skin[0].SetNativeSize();
            image_skin[1].sprite = sikn_sprite[SkinsNow];
            image_skin[1].SetNativeSize();
            image_skin[2].sprite = sikn_sprite[SkinsNow];
            image_skin[2].SetNativeSize();
            UpdateCoins();
        }
    }
    /// <summary>
    /// Requests and at once shows an interstitial on the scene object named "Ad", which is found by
    /// name again on each call.
    /// </summary>
    public void GiveCoins()
    {
        GameObject.Find("Ad").GetComponent<Ad>().RequestInterstitial();
        GameObject.Find("Ad").GetComponent<Ad>().ShowInterstitial();
    }
    public void ReqAd()
    {
        GameObject.Find("Ad").GetComponent<Ad>().RequestInterstitial();
    }
    public void ShowAd()
    {
        GameObject.Find("Ad").GetComponent<Ad>().ShowInterstitial();
    }
    protected virtual void OnPassReceived(RoomAccessPacket packet, string errorMessage)
    {
        // A null packet re-enables the play button; a non-null packet does nothing in this method.
        if (packet == null)
        {
            playbutton.interactable = true;
            return;
        }
    }
}
