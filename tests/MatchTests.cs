using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Set by Start and read by the helpers and tests; the host-start test uses its own local
    /// manager instead.
    /// </summary>
    NetworkManagerSample manager;
    PlayerConnectionObject player;
    GameGUI gui;

    // The example's match scene with its scattered pickups cleared, so each test places its own.
    Bot[] Start(params string[] names)
    {
        manager = Scenes.Match();
        // Pickups tagged Mob or Hasta are removed so a bot's only choices are those the test adds;
        // the frame lets the removals take effect before the host spawns bots.
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Mob").Concat(GameObject.FindGameObjectsWithTag("Hasta"))) Object.Destroy(g);
        Host.Frame();
        manager.BotNames = names;
        manager.StartHost();
        // StartHost instantiates the player prefab, and the copy carries the engine's (Clone)
        // suffix.
        player = GameObject.Find("player(Clone)").GetComponent<PlayerConnectionObject>();
        gui = GameObject.Find("GUI").GetComponent<GameGUI>();
        // Order is whatever the tag search returns; the host-start test expects it to match the
        // order of BotNames.
        return GameObject.FindGameObjectsWithTag("Bot").Select(b => b.GetComponent<Bot>()).ToArray();
    }

    static GameObject Pickup(string tag, Vector3 at)
    {
        GameObject g = new GameObject(tag) { tag = tag };
        // The small radius keeps the pickup's reach close to where it is placed.
        g.AddComponent<CircleCollider2D>().radius = 0.1f;
        g.transform.position = at;
        return g;
    }

    Hasta Spear(Vector3 at, GameObject thrower = null)
    {
        // The spear prefab comes from the bot prefab, so manager must already be set by Start.
        GameObject prefab = manager.bot_pref.GetComponent<Bot>().hasta_pref;
        Hasta spear = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<Hasta>();
        // Null gives the spear no object to spare; the spear test shows a named thrower is spared.
        spear.IgnoreObject = thrower;
        return spear;
    }

    /// <summary>
    /// Single throws unless exactly one panel has the name, so a misspelt panel fails the test
    /// instead of reading false.
    /// </summary>
    static bool Shown(GameGUI gui, string panel) => gui.GUIs.Single(p => p.name == panel).activeSelf;

    [Fact]
    public void HostStartSpawnsPlayerAndStartsEachBot()
    {
        // Unlike the other tests, this one keeps the scene's pickups and its default bot names.
        NetworkManagerSample manager = Scenes.Match();
        manager.StartHost();
        Assert.NotNull(GameObject.Find("player(Clone)"));
        Bot[] bots = GameObject.FindGameObjectsWithTag("Bot").Select(b => b.GetComponent<Bot>()).ToArray();
        Assert.Equal(manager.BotNames, bots.Select(b => b.Name));
        for (int i = 0; i < bots.Length; i++)
        {
            // Bot i takes the i-th banner sprite, so the sprite follows spawn order.
            Assert.Same(bots[i].Banner_Sprite[i], bots[i].Banner.sprite);
            Assert.Equal(bots[i].Name, bots[i].NameText.text);
            Assert.Single(bots[i].citizen);
            Assert.Equal("1", bots[i].BannerText.text);
            // Each pair is compared once, against later bots only; every pair must start more than
            // 2 apart.
            Assert.All(bots.Skip(i + 1), other => Assert.True(Vector2.Distance(other.transform.position, bots[i].transform.position) > 2f));
        }
    }

    [Fact]
    public void BotTakesInARecruitThenHeadsForTheNextWithinFive()
    {
        Bot bot = Start("Red")[0];
        // The player is moved far off so the bot goes for recruits rather than a rival.
        player.transform.position = new Vector3(0f, -20f);
        Pickup("Mob", bot.transform.position);
        Pickup("Mob", bot.transform.position + new Vector3(0f, 3f));
        Host.Frame();
        Assert.Equal(2, bot.citizen.Count);
        // With two citizens the area radius is 0.28, up from 0.24 for one, and speed is 2 −
        // (2/30)², about 1.9956.
        Assert.Equal(0.28f, bot.Area.GetComponent<CircleCollider2D>().radius, 4);
        Assert.Equal(2f - 2f / 30f * (2f / 30f), bot.Speed, 4);
        Assert.Equal("2", bot.BannerText.text);
        // The second recruit, 3 above, is within the bot's reach of five, so it walks there and
        // takes it within four seconds.
        Host.Run(4f);
        Assert.Equal(3, bot.citizen.Count);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Mob"));
        Assert.All(bot.citizen, c => Assert.True(Vector2.Distance(c.transform.position, bot.transform.position) < 1f));
    }

    [Fact]
    public void BotTakesASpearAndThrowsOneVolleyForItAtAStrongerRival()
    {
        Bot bot = Start("Red")[0];
        GameObject pickup = Pickup("Hasta", bot.transform.position);
        Host.Frame();
        // The taken pickup's collider is switched off at once, and a spear appears at x 1.5 that
        // ignores its thrower.
        Assert.False(pickup.GetComponent<CircleCollider2D>().enabled);
        Hasta first = GameObject.Find("hasta(Clone)").GetComponent<Hasta>();
        Assert.Same(bot.gameObject, first.IgnoreObject);
        Assert.Equal(1.5f, first.transform.position.x, 4);
        Host.Run(0.3f);
        // The player starts at 30, above the bot's one, so it is the stronger rival; one hit takes
        // it to 29. A spear still flying lies about 0.9 off the horizontal.
        Assert.Equal(29, player.Count);
        Assert.Equal(0.9f, System.Math.Abs(GameObject.Find("hasta(Clone)").transform.position.y), 1);
        Host.Run(4f);
        // Four more seconds bring no second volley: one pickup gives one volley.
        Assert.Equal(29, player.Count);
    }

    [Fact]
    public void ChargeThroughThePlayerDamagesItAndPunches()
    {
        Bot bot = Start("Red")[0];
        // The player stands 1.5 to the right of the origin, within the bot's charge.
        player.transform.position = new Vector3(1.5f, 0f);
        Pickup("Mob", bot.transform.position);
        // Within 0.04 s the bot charges: energy is down to 5 and each citizen runs at three times
        // the bot's speed.
        Host.Run(0.04f);
        Assert.True(bot.InAttack);
        Assert.Equal(5f, bot.Energy, 4);
        Assert.Equal(bot.Speed * 3f, bot.citizen[0].speed);
        // The charge ends inside half a second, having cost the player 4 of its 30 and set a
        // citizen punching; energy then refills past 6.
        Host.Run(0.5f);
        Assert.False(bot.InAttack);
        Assert.Equal(26, player.Count);
        Assert.Contains(bot.citizen, c => c.anim.values.ContainsKey("punch"));
        Assert.True(bot.Energy > 6f);
    }

    [Fact]
    public void ChargeCostsFiveEnergyAndARequestUnderFiveIsDropped()
    {
        Bot bot = Start("Red")[0];
        // Under five energy the request is cleared without a charge.
        bot.Energy = 4f;
        bot.Attack = true;
        Host.Frame();
        Assert.False(bot.Attack);
        Assert.False(bot.InAttack);
        bot.Energy = 9f;
        bot.Attack = true;
        Host.Frame();
        Assert.True(bot.InAttack);
        Assert.False(bot.CanMove);
        // 9 less the charge's 5 leaves 4; the same frame then adds Time.deltaTime plus 2 / Count /
        // 20 as refill.
        Assert.Equal(4f + Time.deltaTime + 2f / bot.Count / 20f, bot.Energy, 4);
    }

    // Radius 0.24 (one citizen) over the closest distance: under 1 gives 0, 1 gives Count/2, 2 and
    // more the whole Count.
    [Theory]
    [InlineData(0.3f, 0)]
    [InlineData(0.2f, 5)]
    [InlineData(0.1f, 10)]
    public void ChargeDamageFollowsRadiusOverClosestDistance(float closest, int damage)
    {
        Bot bot = Start("Red")[0];
        // The charge is forced with the player already listed at the given closest distance, so
        // one frame settles it: 0.24 / 0.2 = 1.2 counts as 1 and deals 10 / 2 = 5, while 0.24 /
        // 0.1 = 2.4 deals all 10.
        bot.Count = 10;
        bot.InAttack = true;
        bot.mLastPosition = bot.transform.position;
        bot.AttackList.Add(GameObject.FindGameObjectWithTag("Player"));
        bot.DistList.Add(closest);
        Host.Frame();
        Assert.False(bot.InAttack);
        Assert.Equal(30 - damage, player.Count);
    }

    [Fact]
    public void SpearHitsPlayerOrBotIsStoppedByUntaggedAndSparesItsThrower()
    {
        Bot[] bots = Start("Red", "Blue");
        Hasta own = Spear(bots[0].transform.position, bots[0].gameObject);
        Hasta atPlayer = Spear(new Vector3(0.5f, 0f));
        Hasta atRock = Spear(GameObject.Find("rock").transform.position);
        Hasta atBot = Spear(bots[1].transform.position, bots[0].gameObject);
        Host.Frame();
        // A reference to a destroyed object stays set, so the engine Object's overloaded == null
        // is what shows it gone; the thrower's own spear is still there and has not hurt it.
        Assert.True(own != null);
        Assert.Single(bots[0].citizen);
        // Spears over the player, the rock and the other bot are all gone, and the struck
        // one-citizen bot is destroyed.
        Assert.True(atPlayer == null && atRock == null && atBot == null);
        Assert.Equal(29, player.Count);
        Assert.True(bots[1] == null);
    }

    [Fact]
    public void HitBotShrinksThenFallsAndTheLonePlayerWins()
    {
        Bot bot = Start("Red")[0];
        Pickup("Mob", bot.transform.position);
        Host.Frame();
        // A spear with no thrower costs the bot one of its two citizens: radius back to 0.24,
        // shadow scale 0.48 (twice the radius), speed 2 − (1/30)², and a corpse left.
        Spear(bot.transform.position);
        Host.Frame();
        Assert.Single(bot.citizen);
        Assert.Equal(0.24f, bot.Area.GetComponent<CircleCollider2D>().radius, 4);
        Assert.Equal(0.48f, bot.Shadow.transform.localScale.x, 4);
        Assert.Equal(2f - 1f / 30f * (1f / 30f), bot.Speed, 4);
        Assert.NotNull(GameObject.Find("corpse(Clone)"));
        Assert.False(Shown(gui, "Win"));
        // The second hit removes the bot's last citizen and the bot, leaving the player alone,
        // which shows Win.
        Spear(bot.transform.position);
        Host.Frame();
        Assert.True(bot == null);
        Assert.True(Shown(gui, "Win"));
    }

    [Fact]
    public void PlayerAtZeroLosesWithItsPlaceAndAnAdASecondLater()
    {
        Bot[] bots = Start("Red", "Blue");
        // With one left, a single spear hit brings the player to zero.
        player.Count = 1;
        Ad ad = GameObject.Find("Ad").GetComponent<Ad>();
        Spear(new Vector3(0.5f, 0f));
        Host.Frame();
        Assert.True(Shown(gui, "Lose"));
        // Two bots still stand, so the player places 3.
        Assert.Equal("3", gui.LosePlace.text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
        // The ad comes between 0.9 and 1.1 s after the loss.
        Host.Run(0.9f);
        Assert.Equal(0, ad.shown);
        Host.Run(0.2f);
        Assert.Equal(1, ad.shown);
        // Once the player has lost, a falling bot brings no Win.
        Spear(bots[1].transform.position);
        Host.Frame();
        Assert.False(Shown(gui, "Win"));
    }

    [Fact]
    public void GameGuiShowsAndHidesPanelsAndWritesItsTexts()
    {
        // No bot names, so only the player and the GUI are in play.
        Start();
        Assert.Equal("Max", gui.DestroyName.text);
        // Blood, opened with true, hides itself within 1.6 s; Win, opened with false, stays until
        // DeactivateGUI.
        gui.ActiveGUI("Blood", true);
        gui.SetBlood(7);
        Assert.Equal("+7", GameObject.Find("dloodtext").GetComponent<UnityEngine.UI.Text>().text);
        gui.ActiveGUI("Win", false);
        Host.Run(1.6f);
        Assert.False(Shown(gui, "Blood"));
        Assert.True(Shown(gui, "Win"));
        gui.DeactivateGUI("Win");
        Assert.False(Shown(gui, "Win"));
    }

    [Fact]
    public void NameTextTakesItsSortingAtStart()
    {
        Bot bot = Start("Red")[0];
        // The frame runs LayerText's start-up, which copies its sorting values onto the renderer.
        Host.Frame();
        LayerText layer = bot.NameText.GetComponent<LayerText>();
        Assert.Equal(layer.SortLayer, bot.NameText.GetComponent<Renderer>().sortingOrder);
        Assert.Equal(layer.SortingLayerID, bot.NameText.GetComponent<Renderer>().sortingLayerID);
    }
}
