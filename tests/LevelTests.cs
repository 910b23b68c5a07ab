/*
 * Plays the Level scene: each test gets a freshly loaded scene, steers the player with keys, Move2
 * or a joystick, and checks grid positions, lives, gifts, the exit, the score text and the
 * warning. Cells are 64 units apart, with column c at x = 64c and row r at y = −64r, so the start
 * cell (1, 1) sits at (64, −64). Player and At are read again on every use.
 */
using UnityEngine;
using sObjectPool;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test starts from a newly loaded Level scene.
    /// </summary>
    readonly GameController game = Host.Load<GameController>("Level");

    PlayerScript Player => game.Player;

    Vector2 At => Player.transform.position;

    /// <summary>
    /// Finds a scene object by name and returns its collider, so a test can hand it to the player's
    /// trigger handler.
    /// </summary>
    static Collider2D Thing(string name) => GameObject.Find(name).GetComponent<Collider2D>();

    [Fact]
    public void LoadingFillsTheTableOnceBuildsTheMapAndPlaces()
    {
        // Loading a second time must leave the table at 45 entries rather than filling it again.
        Host.Load<GameController>("Level");
        Assert.Equal(45, ReadTiledMap.LevelConfigs.Count);
        var first = ReadTiledMap.LevelConfigs[0];
        Assert.Equal(("0,0,2,3,2", "0,1,2", 240), (string.Join(",", first.Gifts), string.Join(",", first.Monsters), first.Time));
        Assert.Equal((7, 9), (game.Blocks.GetLength(0), game.Blocks.GetLength(1)));
        var wall = game.Blocks[2, 4];
        // Cell [2, 4] sits at x = 4 × 64 = 256 and y = −2 × 64 = −128.
        Assert.Equal((2, 2, 4, new Vector2(256, -128)), (wall.Id, wall.Row, wall.Coll, (Vector2)wall.transform.position));
        Assert.Equal(1, game.Blocks[3, 5].Id);
        Assert.Equal((1, 1, new Vector2(64, -64)), (Player.Row, Player.Coll, At));
        Assert.Equal((BoardStates.Playing, "3"), (GameBoard.Instance.GetState(), game.LifeText.text));
    }

    [Fact]
    public void ArrowsWalkBlockByBlockUntilAWallAndStopWhenReleased()
    {
        Host.Press(KeyCode.RightArrow, 200);
        // After 200 frames the player rests at column 7, x = 7 × 64 = 448.
        Assert.Equal((1, 7, new Vector2(448, -64)), (Player.Row, Player.Coll, At));
        Assert.True(SoundController.Ins.Step.isPlaying);
        // One frame after release, the animation returns to PlayerNormal and the step sound stops.
        Scenes.Run(1);
        Assert.Equal("PlayerNormal", Player.PlayerAni.State);
        Assert.False(SoundController.Ins.Step.isPlaying);
    }

    [Fact]
    public void StepsGoAtTheSpeedTurnOnlyFromACentreAndNotOntoABomb()
    {
        // A bomb on the cell below the start blocks a downward step, so Move2(4) leaves the player
        // in place.
        game.Blocks[2, 1].IsBom = true;
        Player.Move2(4);
        Assert.Equal(new Vector2(64, -64), At);
        Player.Move2(2);
        game.NumSpeed = 96;
        Player.Move2(2);
        // The two rightward steps together add (192 + 32) × 0.02 = 4.48, putting x at 68.48.
        Assert.Equal(64 + (192 + 32) * 0.02f, At.x, 3);
        game.Blocks[2, 1].IsBom = false;
        // Turning down while off-centre pulls the player back to the column centre instead of
        // moving down.
        Player.Move2(4);
        Assert.Equal(new Vector2(64, -64), At);
        Player.Move2(4);
        Player.Move2(4);
        // Two downward steps from the centre move y by 224 × 0.02 = 4.48, to −68.48.
        Assert.Equal(new Vector2(64, -64 - 224 * 0.02f), At);
    }

    [Fact]
    public void TheJoystickFollowsItsStrongerAxis()
    {
        // |−0.9| beats 0.3, so the move is vertical only and x stays 64.
        Player.Move(new ETCJoystick { axisX = { axisValue = 0.3f }, axisY = { axisValue = -0.9f } });
        Assert.Equal(64, At.x);
        Assert.True(At.y < -64);
    }

    [Fact]
    public void NothingMovesUnlessPlaying()
    {
        GameBoard.Instance.SetState(BoardStates.Win);
        Host.Press(KeyCode.DownArrow, 20);
        Player.Move2(4);
        Assert.Equal(new Vector2(64, -64), At);
    }

    [Fact]
    public void AHitTakesALifeAndResetsThenShieldsForFiveSeconds()
    {
        Host.Press(KeyCode.RightArrow, 30);
        // Putting the monster on the player makes them touch on the next frame.
        Thing("Monster").transform.position = At;
        Scenes.Run(1);
        Assert.Equal((2, "2", new Vector2(64, -64), 1, 1), (game.Life, game.LifeText.text, At, Player.Row, Player.Coll));
        Assert.Same(game.Blocks[1, 1], Player.NextBlock);
        Assert.Equal("Die", SoundController.Ins.Effect.Played.Last().name);
        // A hit from an Effect-tagged collider while the shield is up costs no life.
        var effect = new GameObject("Fire") { tag = "Effect" }.AddComponent<Collider2D>();
        Player.OnTriggerEnter2D(effect);
        Assert.Equal(2, game.Life);
        Assert.True(Player.transform.Find("Protect").gameObject.activeSelf);
        // 250 frames at 0.02 each make the five seconds of shielding.
        Scenes.Run(250);
        Assert.False(Player.transform.Find("Protect").gameObject.activeSelf);
        Player.OnTriggerEnter2D(effect);
        Assert.Equal(1, game.Life);
    }

    [Fact]
    public void TheLastLifeEndsTheGame()
    {
        game.Life = 1;
        Player.OnTriggerEnter2D(Thing("Monster"));
        // The last hit leaves the state at None, so the press below moves nothing.
        Assert.Equal((0, "0", BoardStates.None), (game.Life, game.LifeText.text, GameBoard.Instance.GetState()));
        Assert.True(Player.transform.Find("Die").gameObject.activeSelf);
        Assert.False(Player.transform.Find("Animation").gameObject.activeSelf);
        Host.Press(KeyCode.RightArrow, 20);
        Assert.Equal(new Vector2(64, -64), At);
    }

    [Fact]
    public void AGiftIsAppliedAndTakenOff()
    {
        var gift = GameObject.Find("Gift");
        // With Life set to 1, walking right onto this gift raises lives from 3 to 4.
        gift.GetComponent<GiftScript>().Life = 1;
        Host.Press(KeyCode.RightArrow, 80);
        Assert.Equal((96, 4, "4"), (game.NumSpeed, game.Life, game.LifeText.text));
        Assert.False(gift.activeSelf);
    }

    [Fact]
    public void TheExitWinsOnlyOnceEnoughMonstersAreCounted()
    {
        var exit = Thing("Exit");
        // With one monster needed and none counted, touching the exit changes nothing.
        game.NumMonster = 1;
        Player.OnTriggerEnter2D(exit);
        Assert.Equal((true, BoardStates.Playing), (exit.enabled, GameBoard.Instance.GetState()));
        game.CurNumMonster = 1;
        Player.OnTriggerEnter2D(exit);
        Assert.Equal((false, BoardStates.Win), (exit.enabled, GameBoard.Instance.GetState()));
        // After 110 frames the player stands on the exit with its x scale at 0.
        Scenes.Run(110);
        Assert.Equal(((Vector2)exit.transform.position, 0f), (At, Player.transform.localScale.x));
    }

    [Fact]
    public void TheScoreTextFadesIsPooledAndComesBackOpaqueAndStill()
    {
        var score = Engine.Find<TextScore>(true)[0];
        var mesh = score.GetComponent<TextMesh>();
        score.SetCheckTrue();
        Scenes.Run(10);
        // Ten frames fade the text below 0.01 alpha.
        Assert.True(mesh.color.a < 0.01f);
        score.Remove();
        // Remove returns the parent object to the pool, inactive.
        var pooled = score.transform.parent.gameObject;
        Assert.False(pooled.activeSelf);
        Assert.Contains(pooled, ObjectPool.Pooled);
        pooled.SetActive(true);
        // Reactivating alone does not restore the text; it stays faded until SetCheckTrue is
        // called again.
        Scenes.Run(3);
        Assert.True(mesh.color.a < 0.01f);
        score.SetCheckTrue();
        Scenes.Run(1);
        // One frame after SetCheckTrue the alpha reads 0.9.
        Assert.Equal(0.9f, mesh.color.a, 3);
    }

    [Fact]
    public void TheWarningShowsItsTextWithTheTriggerAndHides()
    {
        var warning = Engine.Find<WarningScript>(true)[0];
        Assert.False(warning.gameObject.activeSelf);
        warning.Show("Careful");
        // Show activates the object, sets the text and fires the animator trigger once.
        Assert.Equal((true, "Careful", 1), (warning.gameObject.activeSelf, warning.View.text, warning.GetComponent<Animator>().Triggers));
        warning.Hide();
        Assert.False(warning.gameObject.activeSelf);
    }
}
