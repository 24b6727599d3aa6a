using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Barebones.MasterServer;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so saved prefs are wiped before each one.
    /// </summary>
    public MenuTests() => PlayerPrefs.DeleteAll();

    static FastConnect Menu()
    {
        FastConnect menu = Scenes.Menu();
        // The frame lets the menu's start-up read prefs and fill its texts.
        Host.Frame();
        return menu;
    }

    [Fact]
    public void StartShowsSavedNameSkinAndCoinsAndLogsOut()
    {
        PlayerPrefs.SetString("name", "Bob");
        PlayerPrefs.SetInt("nowskin", 2);
        // Shown coins are the stored value minus 666777888: 666777938 shows 50, 666777898 shows
        // 10, and a fresh install stores the offset itself and shows 0.
        PlayerPrefs.SetInt("bloodpoint", 666777938);
        FastConnect menu = Scenes.Menu();
        // Logged in before the first frame, so start-up is seen to log out.
        Msf.Client.Auth.LogInAsGuest((account, error) => { });
        Host.Frame();
        Assert.Equal("Bob", menu.NameField.text);
        Assert.All(menu.image_skin, preview => Assert.Same(menu.sikn_sprite[2], preview.sprite));
        Assert.Equal("50", menu.coins_text.text);
        Assert.False(Msf.Client.Auth.IsLoggedIn);
    }

    [Fact]
    public void FreshInstallStoresTheCoinOffsetAndShowsNone()
    {
        FastConnect menu = Menu();
        Assert.Equal(666777888, PlayerPrefs.GetInt("bloodpoint"));
        Assert.Equal("0", menu.coins_text.text);
    }

    [Fact]
    public void NameEditIsSavedAtOnce()
    {
        Menu().ChangeName("Carol");
        Assert.Equal("Carol", PlayerPrefs.GetString("name"));
    }

    [Fact]
    public void PlayWithMatchingRoomGetsAccessAndTurnsButtonBackOn()
    {
        FastConnect menu = Menu();
        menu.ChangeName("Alice");
        menu.Play();
        // After 0.2 s the button is locked and the room holds the player; within 2 s more the
        // button unlocks and Info is hidden.
        Host.Run(0.2f);
        Assert.False(menu.playbutton.interactable);
        Assert.Equal(1, MasterServer.Rooms[0].Players);
        Host.Run(2f);
        Assert.True(menu.playbutton.interactable);
        Assert.False(menu.Info.gameObject.activeSelf);
    }

    [Fact]
    public void RefusedAccessTurnsButtonBackOnAtOnce()
    {
        FastConnect menu = Menu();
        // A room with no places refuses access, and the button unlocks without waiting.
        MasterServer.Rooms[0].MaxPlayers = 0;
        menu.ChangeName("Alice");
        menu.Play();
        Host.Run(0.2f);
        Assert.True(menu.playbutton.interactable);
    }

    [Theory]
    [InlineData("Al", "Player name must be longer.")]
    [InlineData("server down", "Error connecting to server.")]
    [InlineData("no room", "All servers are busy.")]
    [InlineData("no version", "Version incompatibility with server. Try updating the app.")]
    public void PlayErrorShowsItsMessageForThreeSeconds(string fault, string message)
    {
        FastConnect menu = Menu();
        if (fault == "server down") MasterServer.Running = false;
        if (fault == "no room") MasterServer.Rooms.Clear();
        if (fault == "no version") MasterServer.Rooms[0].Properties.Clear();
        menu.ChangeName(fault == "Al" ? fault : "Alice");
        menu.Play();
        Host.Run(0.2f);
        Assert.True(menu.Info.gameObject.activeSelf);
        Assert.Equal(message, menu.Info.text);
        // Every error unlocks the button, puts no player in any room and keeps its message up for
        // three seconds.
        Assert.True(menu.playbutton.interactable);
        Assert.All(MasterServer.Rooms, room => Assert.Equal(0, room.Players));
        Host.Run(3f);
        Assert.False(menu.Info.gameObject.activeSelf);
    }

    [Fact]
    public void SkinsPanelSwapsWithMenuAndClosingShowsSavedSkin()
    {
        FastConnect menu = Menu();
        PlayerPrefs.SetInt("bloodpoint", 666777938);
        // Opening swaps the panels and rereads the coins.
        menu.OpenSkins(true);
        Assert.True(menu.skins.activeSelf);
        Assert.False(menu.menu.activeSelf);
        Assert.Equal("50", menu.coins_text.text);
        // A preview is changed and the saved skin and coins set anew, so closing is seen to reset
        // every preview to the saved skin and reread 666777898 as 10.
        menu.image_skin[1].sprite = menu.sikn_sprite[2];
        PlayerPrefs.SetInt("nowskin", 1);
        PlayerPrefs.SetInt("bloodpoint", 666777898);
        menu.OpenSkins(false);
        Assert.False(menu.skins.activeSelf);
        Assert.True(menu.menu.activeSelf);
        Assert.All(menu.image_skin, preview => Assert.Same(menu.sikn_sprite[1], preview.sprite));
        Assert.Equal("10", menu.coins_text.text);
    }

    [Fact]
    public void InterstitialShowsOnlyAfterARequest()
    {
        FastConnect menu = Menu();
        Ad ad = GameObject.Find("Ad").GetComponent<Ad>();
        // Without a request ShowAd shows nothing; one request serves one showing, so the second
        // ShowAd shows none.
        menu.ShowAd();
        Assert.Equal(0, ad.shown);
        menu.ReqAd();
        menu.ShowAd();
        menu.ShowAd();
        Assert.Equal(1, ad.shown);
        // GiveCoins shows an ad with no new request.
        menu.GiveCoins();
        Assert.Equal(2, ad.shown);
    }

    [Fact]
    public void FullGameCheckWithoutInternetLeavesTheFlagAlone()
    {
        Scenes.Menu();
        // WWW_HOST is unset, so the fetch fails and after 1.1 s no fullgame flag is stored.
        Host.Run(1.1f);
        Assert.False(PlayerPrefs.HasKey("fullgame"));
    }

    [Fact]
    public void FullGameCheckStoresTheStoresUnpaidAnswerThenAPurchase()
    {
        // Port 0 lets the system pick a free loopback port; the task reads header lines up to the
        // blank one and answers with an empty 200.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        _ = Task.Run(() =>
        {
            using TcpClient client = server.AcceptTcpClient();
            StreamReader request = new StreamReader(client.GetStream());
            while (!string.IsNullOrEmpty(request.ReadLine())) { }
            client.GetStream().Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
        });
        // Points WWW's fetch at this listener.
        Environment.SetEnvironmentVariable("WWW_HOST", "localhost:" + ((IPEndPoint)server.LocalEndpoint).Port);
        try
        {
            Scenes.Menu();
            Host.Run(1.1f);
            // The store answers unpaid, so 0 is stored; the purchase event then sets 1.
            Assert.Equal(0, PlayerPrefs.GetInt("fullgame"));
            Assert.True(PlayerPrefs.HasKey("fullgame"));
            PurchaseManager.CompletePurchase("fullgame");
            Assert.Equal(1, PlayerPrefs.GetInt("fullgame"));
        }
        finally
        {
            // The variable is process-wide, so it is cleared for tests that expect no fetch.
            Environment.SetEnvironmentVariable("WWW_HOST", null);
            server.Stop();
        }
    }

    [Fact]
    public void LeaderboardReportsTheSavedBest()
    {
        PlayerPrefs.SetInt("best", 42);
        Scenes.Menu();
        // BestScore signs in and reports the saved best of 42 as the only board entry.
        GameObject.Find("leaderboard").GetComponent<leaderboard>().BestScore();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(42, Social.boards.Values.Single());
    }
}
