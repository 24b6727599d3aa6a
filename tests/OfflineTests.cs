/*
 * Checks the single-player Game scene: one crowd of figures whose area follows swipes, walks,
 * recruits mobs, halts at obstacles and punches other crowds. Scenes.Swipe feeds a swipe between
 * two screen points over a time, with an optional callback each frame, and Host.Frame and Host.Run
 * advance time between checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OfflineTests
{
    /// <summary>
    /// A new instance per test loads a fresh scene; the constructor's frame runs its start-up.
    /// </summary>
    readonly Game game = Scenes.Offline();
    readonly Vector2 from = new Vector2(100f, 300f), right = new Vector2(200f, 300f);

    public OfflineTests() => Host.Frame();

    [Fact]
    public void StartMakesTheAreaAtTheSpawnerWithOneFigureAtItsCentre()
    {
        Assert.Equal(new Vector3(0f, 0f, 0f), game.Area.transform.position);
        Assert.Single(game.citizen);
        Assert.Equal(game.Area.transform.position, game.citizen[0].transform.position);
    }

    [Fact]
    public void HeldSwipeMovesTheAreaAndWalksTheFiguresTillRelease()
    {
        Citizen figure = game.citizen[0];
        Vector2 offset = figure.targret_random_in;
        bool walked = false;
        // The callback runs every frame of the swipe and records whether the figure ever moved
        // with a nonzero speed parameter.
        Scenes.Swipe(from, right, 0.5f, () => walked |= figure.move && (float)figure.anim.values["speed"] != 0f);
        Assert.True(walked);
        Assert.False(figure.sprite.flipX);
        Host.Run(0.1f);
        // The swipe moved the area about half a unit right; on release the figure stops and its
        // offset is re-picked.
        Assert.InRange(game.Area.position.x, 0.45f, 0.55f);
        Assert.False(figure.move);
        Assert.Equal(0f, figure.anim.values["speed"]);
        Assert.NotEqual(offset, figure.targret_random_in);
        Scenes.Swipe(right, from, 0.1f);
        // Swiping left flips the figure's sprite.
        Assert.True(figure.sprite.flipX);
    }

    [Fact]
    public void MobsInReachBecomeFiguresThatCopyTheFirst()
    {
        bool? secondCopied = null;
        Scenes.Swipe(from, right, 3.2f, () =>
        {
            // ??= keeps the move flag from the first frame with two figures, so a new figure is
            // already moving when it joins.
            if (game.citizen.Count == 2) secondCopied ??= game.citizen[1].move;
        });
        Assert.True(secondCopied);
        // After 3.2 s three mobs have joined and none is left.
        Assert.Equal(4, game.citizen.Count);
        Assert.Null(GameObject.Find("mob"));
    }

    [Theory]
    [InlineData(8, true)]
    [InlineData(9, false)]
    public void ObstacleOnTheMasksLayersKeepsTheFiguresFromWalking(int rockLayer, bool blocks)
    {
        // Layer 8 is on the mask and blocks; layer 9 is not and lets the figures walk.
        GameObject.Find("rock").layer = rockLayer;
        bool blocked = false;
        Scenes.Swipe(from, right, 4.1f, () => blocked |= game.Obstacle && game.citizen.All(c => !c.move));
        Assert.Equal(blocks, blocked);
    }

    [Fact]
    public void WalkingFigureHeadsForTheAreaPlusItsOffsetAndRepicksIt()
    {
        Citizen figure = game.citizen[0];
        // With CanMove off only MovePosition shifts the area, and the frame applies it at the
        // physics step.
        game.CanMove = false;
        game.Area.MovePosition(new Vector2(0f, -3f));
        Host.Frame();
        figure.move = true;
        Vector2 before = figure.transform.position, target = game.Area.position + figure.targret_random_in;
        Host.Frame();
        // One frame closes the gap to the target by 1.5 × speed × deltaTime.
        Assert.Equal(1.5f * figure.speed * Time.deltaTime, Vector2.Distance(target, before) - Vector2.Distance(target, figure.transform.position), 3);
        // Sorting order is −y × 100 truncated: y −2.5 gives 250, so lower figures draw in front.
        Assert.Equal((int)(-figure.transform.position.y * 100f), figure.sprite.sortingOrder);
        Vector2 offset = figure.targret_random_in;
        Host.Run(4.6f);
        // Within 4.6 s a walking figure picks a new offset.
        Assert.NotEqual(offset, figure.targret_random_in);
    }

    [Fact]
    public void FigurePunchesOnlyAnotherCrowdShowsFxAndLeavesACorpseThatFades()
    {
        Citizen figure = game.citizen[0];
        figure.Area = game.Area.gameObject;
        figure.Area.tag = "Player";
        // With no crowd of another tag nearby, Punch does nothing.
        figure.Punch();
        Assert.False(figure.anim.values.ContainsKey("punch"));
        GameObject rival = new GameObject("rival") { tag = "Bot" };
        // A Bot-tagged collider 0.3 away is another crowd, so Punch fires.
        rival.AddComponent<CircleCollider2D>().transform.position = new Vector3(0.3f, 0f);
        figure.Punch();
        Assert.True(figure.anim.values.ContainsKey("punch"));
        figure.StartAttack(true);
        Assert.Equal(true, figure.anim.values["Attack"]);
        figure.Fx(1);
        Assert.Same(figure.fx[1], figure.transform.Find("fx").GetComponent<SpriteRenderer>().sprite);
        // The fx child is gone within 2.1 s.
        Host.Run(2.1f);
        Assert.Null(figure.transform.Find("fx"));
        // A destroyed figure leaves a corpse, half faded after 1 s and gone after 2.1.
        Object.Destroy(figure.gameObject);
        Host.Frame();
        DestroyAfterTime corpse = GameObject.Find("corpse(Clone)").GetComponent<DestroyAfterTime>();
        Host.Run(1f);
        Assert.InRange(corpse.sprite.color.a, 0.4f, 0.6f);
        Host.Run(1.1f);
        Assert.True(corpse == null);
    }
}
