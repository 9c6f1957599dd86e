using System;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;
using S = CharacterStates.types;

public class LevelTests
{
    /// <summary>
    /// Added to each expected granny height below (tile row, next block), so all those bounds move
    /// together if it changes.
    /// </summary>
    const float Up = 1.235f;


    static GameObject Granny => Obj("character");
    static S State => Granny.GetComponent<CharacterFSMManager>().GetCurrentState().GetStateType();
    static string Row(string id) => Obj("scripts").GetComponent<GameXmlParser>().GetRowText(id);
    static string Hint => Obj("text_tutorial").GetComponent<Text>().text;
    static bool Has(float x, float y, string name) => Common.Methods.IsIntersect(new Vector2(x, y), name);
    static void Taps(params string[] names) { foreach (string name in names) TestHost.Tap(name); }
    /// <summary>
    /// Only spawned cells match, since instances get the "(Clone)" suffix and the prefab does not.
    /// </summary>
    static Cell CellAt(float x, float y) => Common.Methods.GetIntersectObject(new Vector2(x, y), "cell(Clone)").GetComponent<Cell>();

    [Fact]
    public void Tutorial1ShowsHintOneWithTimeStoppedThenHintTwo()
    {
        TestHost.Start("tutorial_1");
        // Hints are compared with the string table rows, not literal text, so a wording change
        // does not break the test.
        Assert.Equal(Row("str_tutorial_1"), Hint);
        Assert.Equal(0f, Time.timeScale);
        TestHost.Tap("button_tutorial");
        TestHost.Wait(0.3f);
        Assert.Equal(Row("str_tutorial_2"), Hint);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GlobalManager.IsShowTutorial(1));
        TestHost.Tap("button_tutorial");
        TestHost.Wait(0.3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("panel_tutorial"));
        // After the panel closes, pausing and tapping the tutorial button must stop time again.
        TestHost.Tap("button_pause");
        TestHost.Wait(0.3f);
        TestHost.Tap("button_tutorial");
        TestHost.Wait(0.3f);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void FinishingTutorial3MovesTheCurrentLevelToTest()
    {
        TestHost.Start("tutorial_3");
        // Lays a short path and closes the hint; the 6 second wait lets her walk it until the
        // seventh hint appears.
        Taps("button_down", "button_down", "button_left", "button_tutorial");
        TestHost.Wait(6f);
        Assert.Equal(Row("str_tutorial_7"), Hint);
        Assert.Equal(0f, Time.timeScale);
        TestHost.Tap("button_tutorial");
        TestHost.Wait(0.3f);
        // The current level must already be "test" right after the tap, before the scene switch
        // checked one second later.
        Assert.Equal("test", GlobalManager.GetCurrentLevel());
        TestHost.Wait(1f);
        Assert.Equal("test", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DirectionTapsLayTilesThatTheGrannyWalksOnto()
    {
        TestHost.Start("test");
        Taps("button_down", "button_down");
        // Both counts are exact for the starting layout of the "test" scene, so any change to it
        // shifts 28 and 30.
        Assert.Equal(28, TileManager.GetCurrentTileCount());
        Assert.True(Has(-2.25f, -0.75f, "tile_v_0(Clone)"));
        TestHost.Wait(2.5f);
        Assert.Equal(S.moveDown, State);
        // With Up = 1.235 the allowed range is 0.485 to 1.385.
        Assert.InRange(Granny.transform.position.y, -0.75f + Up, 0.25f + Up - 0.1f);
        Assert.Equal(30, TileManager.GetCurrentTileCount());
    }

    [Fact]
    public void CatAndTabletPickUpsCount()
    {
        TestHost.Start("test");
        TestHost.Wait(1.5f);
        Assert.Equal(1, GameManager.GetCats());
        Assert.Equal(1, GameManager.GetTablets());
        // Counters are zero-padded to six digits, so 1 shows as "000001".
        Assert.Equal("000001", Obj("text_cat").GetComponent<Text>().text);
        Assert.Equal("000001", Obj("text_tablet").GetComponent<Text>().text);
    }

    [Fact]
    public void WithAWeaponTheCleaningLadyIsFoughtAndThrownAway()
    {
        TestHost.Start("test");
        GameObject cleaning = Obj("cleaning");
        Taps("button_right", "button_right", "button_right");
        TestHost.Wait(2f);
        Assert.True(WeaponManager.HasWeapon());
        TestHost.Wait(1.7f);
        Assert.Equal(S.fightRight, State);
        // Zero horizontal velocity shows she stops moving while the fight runs.
        Assert.Equal(0f, cleaning.GetComponent<Rigidbody2D>().velocity.x);
        TestHost.Wait(1.4f);
        Assert.False(cleaning.activeSelf);
        Assert.False(WeaponManager.HasWeapon());
        // Once the fight ends she walks again, in either direction.
        Assert.Contains(State, new[] { S.moveLeft, S.moveRight });
    }

    [Fact]
    public void ACleaningLadyFoughtOnSightGetsNewBordersWhenHerBlockComesBack()
    {
        TestHost.Start("test");
        GameObject cleaning = Obj("cleaning");
        TestHost.Wait(0.5f);
        EventGetWeapon.Publish(1);
        EventCharacterEnterTrigger.Publish(Granny, cleaning);
        Assert.Equal(S.fightRight, State);
        TestHost.Wait(3f);
        Assert.False(cleaning.activeSelf);
        // The block is two levels above her in the hierarchy; recycling and respawning it must
        // reactivate her.
        GameObject block = cleaning.transform.parent.parent.gameObject;
        Block prefab = Obj("scripts").GetComponent<BlocksManager>().blocksPrefabs[0];
        block.Recycle();
        prefab.Generate();
        // The pool must hand back this same instance, or the checks below would test a different
        // lady.
        Assert.Same(block, prefab.gameObject.Spawn(block.transform.position));
        Assert.True(cleaning.activeSelf);
        Assert.True(Has(-1.15f, 0.25f, "cleaning_border") && Has(2.15f, 0.25f, "cleaning_border"));
    }

    [Fact]
    public void AGhostFoughtOnTouchStopsPacing()
    {
        TestHost.Start("test");
        TestHost.Wait(0.5f);
        GameObject ghost = Obj("ghost");
        // Puts the ghost half a unit to her right on the same row, keeping its own z.
        ghost.transform.position = new Vector3(Granny.transform.position.x + 0.5f, Granny.transform.position.y, ghost.transform.position.z);
        EventGetWeapon.Publish(1);
        // Child index 4 is the trigger the test relies on; reordering the ghost's children breaks
        // this.
        EventCharacterEnterTrigger.Publish(Granny, ghost.transform.GetChild(4).gameObject);
        Assert.Equal(S.fightRight, State);
        Vector3 at = ghost.transform.position;
        TestHost.Wait(0.1f);
        // An unchanged position after 0.1 s is what shows the pacing stopped.
        Assert.Equal(at, ghost.transform.position);
    }

    [Fact]
    public void WithoutAWeaponTheGrannyDiesOnTheCleaningLady()
    {
        TestHost.Start("test");
        // The speaker is disabled so she cannot pick up a weapon before reaching the cleaning
        // lady.
        Obj("speaker").SetActive(false);
        Taps("button_right", "button_right", "button_right");
        TestHost.Wait(5f);
        Assert.Equal(S.deathCleaning, State);
        Assert.True(Shown("panel_continue"));
    }

    [Fact]
    public void AFallEndsInTheFallDeath()
    {
        TestHost.Start("test");
        TestHost.Wait(2.5f);
        Assert.Equal(S.fall, State);
        TestHost.Wait(2f);
        Assert.Equal(S.deathFall, State);
        Assert.True(Shown("panel_continue"));
    }

    [Fact]
    public void RowsPassingTheTopAreRecycledBelow()
    {
        TestHost.Start("test");
        // Aims at the top row's cell; the two cells checked are half a unit apart vertically.
        Vector2 top = GridManager.GetBorders()[1] - new Vector2(0.75f, 0.25f);
        Assert.Equal(CellAt(top.x, top.y).GetNumber()[1], CellAt(top.x, top.y - 0.5f).GetNumber()[1]);
        // 14 taps, then 20 rounds of 2 more, lay 54 down tiles, enough to carry her below y −16.
        Taps(Enumerable.Repeat("button_down", 14).ToArray());
        TestHost.Wait(2f);
        for (int i = 0; i < 20; i++) { TestHost.Wait(0.5f); Taps("button_down", "button_down"); }
        float last = CellManager.GetLastPosition();
        Assert.True(last < -14.75f);
        Assert.True(Has(0.25f, last, "cell(Clone)"));
        // No cell left at y 3.25 shows the top rows were moved below rather than kept.
        Assert.False(Has(0.25f, 3.25f, "cell(Clone)"));
        Assert.True(Granny.transform.position.y < -16f);
        Assert.NotEqual(S.deathBorder, State);
    }

    [Fact]
    public void TheChosenTileSkinIsTheOneLaid()
    {
        // Starts from the logo so the skin is chosen before the level scene loads; the frame lets
        // the load run.
        TestHost.Start("logo");
        GlobalManager.SetCurrentTileSkin(3);
        SceneManager.LoadScene("test");
        Host.Frame();
        TestHost.Tap("button_down");
        Assert.True(Has(-2.25f, -0.25f, "tile_v_3(Clone)"));
    }

    [Fact]
    public void PlacementCasesOfTheDirectionButtons()
    {
        TestHost.Start("test");
        Taps("button_right", "button_right");
        Assert.True(Has(-1.75f, 0.25f, "tile_h_0") && Has(-1.25f, 0.25f, "tile_h_0"));
        // A third right tap at −0.75 moves the indicator but lays no tile there.
        TestHost.Tap("button_right");
        Assert.Equal(new Vector2(-0.75f, 0.25f), IndicatorManager.GetCurrentPosition());
        Assert.False(Has(-0.75f, 0.25f, "tile_"));
        // A left tap straight after right leaves the indicator where it was.
        TestHost.Tap("button_left");
        Assert.Equal(new Vector2(-0.75f, 0.25f), IndicatorManager.GetCurrentPosition());
        TestHost.Tap("button_down");
        Assert.True(Has(-0.75f, -0.25f, "tile_v_0"));
        // The down tile brings the count to 27.
        Assert.Equal(27, TileManager.GetCurrentTileCount());
    }

    [Fact]
    public void DirectionChoicesFollowTheCellAndStopAtBorders()
    {
        TestHost.Start("test");
        TestHost.Wait(0.5f);
        Assert.Equal(S.moveRight, State);
        foreach (var (x, direction, expected) in new[] { (6.25f, Vector2.down, S.moveDown), (8.25f, Vector2.right, S.deathBorder) })
        {
            Cell cell = CellAt(x, 2.25f);
            // Same order as a real tap: lay the tile, set the cell's direction, then let the
            // granny check it.
            EventCreateTile.Publish(cell.transform.position, direction, cell);
            cell.SetDirection(direction);
            EventCheckDirection.Publish(cell.transform.GetChild(0).gameObject, Granny);
            Assert.Equal(expected, State);
        }
    }

    [Fact]
    public void GoingDownAnEnemyBelowTwoAcrossIsSeenButNotTouched()
    {
        TestHost.Start("test");
        TestHost.Wait(0.5f);
        Cell cell = CellAt(6.25f, 2.25f);
        EventCreateTile.Publish(cell.transform.position, Vector2.down, cell);
        cell.SetDirection(Vector2.down);
        EventCheckDirection.Publish(cell.transform.GetChild(0).gameObject, Granny);
        GameObject cleaning = Obj("cleaning");
        cleaning.transform.position = Granny.transform.position + new Vector3(2f, -1f, 0f);
        // Child 2 is only seen, not touched: without a weapon she keeps moving down.
        EventCharacterEnterTrigger.Publish(Granny, cleaning.transform.GetChild(2).gameObject);
        Assert.Equal(S.moveDown, State);
        EventGetWeapon.Publish(1);
        EventCharacterEnterTrigger.Publish(Granny, cleaning);
        Assert.NotEqual(S.moveDown, State);
    }

    [Fact]
    public void CharacterStateTransitions()
    {
        TestHost.Start("test");
        var states = new CharacterStates();
        // The vector defaults to (1, 0); it is passed to the state's event handler with each
        // event.
        S Next(S from, Events.Types e, float dx = 1f, float dy = 0f) => states.GetState(from).EventHandler(states, e, new Vector2(dx, dy)).GetStateType();
        Assert.Equal(S.moveRight, Next(S.stay, Events.Types.SetDirectoryRight));
        // Standing ignores a fall start.
        Assert.Equal(S.stay, Next(S.stay, Events.Types.CharacterStartFall));
        Assert.Equal(S.moveDown, Next(S.moveRight, Events.Types.SetDirectoryDown));
        Assert.Equal(S.fall, Next(S.moveDown, Events.Types.CharacterStartFall));
        Assert.Equal(S.deathFall, Next(S.fall, Events.Types.CharacterBecameInvisible));
        Assert.Equal(S.continueGame, Next(S.deathFall, Events.Types.GameContinue));
        Assert.Equal(S.stay, Next(S.continueGame, Events.Types.CharacterStartStay));
        Assert.Equal(S.moveRight, Next(S.moveRight, Events.Types.CharacterSeeCleaning));
        Assert.Equal(S.deathCleaning, Next(S.moveRight, Events.Types.CharacterTouchCleaning));
        Assert.Equal(S.deathBall, Next(S.moveLeft, Events.Types.CharacterTouchBall));
        // Every transition from here on runs with a weapon held, which is why seeing the cleaning
        // lady now starts a fight.
        EventGetWeapon.Publish(1);
        Assert.Equal(S.fightRight, Next(S.moveRight, Events.Types.CharacterSeeCleaning));
        // A boy half a unit across and two below is fought downward.
        Assert.Equal(S.fightDown, Next(S.moveRight, Events.Types.CharacterTouchBoyVertical, 0.5f, -2f));
        Assert.Equal(S.moveRight, Next(S.fightRight, Events.Types.ContinueDirectoryRight));
    }

    [Fact]
    public void BlocksChainBelowOneAnother()
    {
        TestHost.Start("test");
        BlocksManager blocks = Obj("scripts").GetComponent<BlocksManager>();
        GameObject first = blocks.GetLastBlock();
        GameObject next = blocks.GetNextBlock();
        // Only the first call reloads; asking again returns the same block with no reload.
        Assert.True(blocks.IsReload());
        Assert.NotSame(first, next);
        Assert.Same(next, blocks.GetLastBlock());
        // The next block sits 8 below the previous one, checked to 3 decimals.
        Assert.Equal(first.transform.position.y - 8f, next.transform.position.y, 3);
        Assert.Same(next, blocks.GetNextBlock());
        Assert.False(blocks.IsReload());
        // Reload then finish must retire the first block.
        EventReloadBlock.Publish();
        EventFinishBlock.Publish();
        Assert.False(first.activeSelf);
    }

    [Fact]
    public void WeaponIsHeldUntilUsedAndNotPickedUpTwice()
    {
        TestHost.Start("test");
        GameObject speaker = Obj("speaker");
        // Set to match the published number, so the speaker is the weapon already held.
        speaker.GetComponent<Weapon>().number = 2;
        EventGetWeapon.Publish(2);
        Assert.True(WeaponManager.HasWeapon());
        TestHost.Wait(2f);
        // It stays in the scene because a second pickup is refused.
        Assert.True(speaker.activeSelf);
        Assert.Equal(2, WeaponManager.GetCurrentWeapon());
        EventUseWeapon.Publish();
        Assert.False(WeaponManager.HasWeapon());
    }

    [Fact]
    public void ContinueForTabletsNeeds25AndSetsTheGrannyOnTheNextBlock()
    {
        TestHost.Start("test");
        // Zeroes the player's tablets, so the one picked up during the run leaves too few to
        // continue.
        GlobalManager.ChangePlayerTablets(-GlobalManager.GetPlayerTablets());
        TestHost.Wait(4.5f);
        Assert.True(Shown("panel_continue"));
        TestHost.Tap("button_continue_tablets");
        TestHost.Wait(0.3f);
        Assert.True(Shown("panel_error"));
        Assert.Equal(1, GlobalManager.GetPlayerTablets());
        Assert.Equal(S.deathFall, State);
        TestHost.Tap("button_error_back");
        TestHost.Wait(0.3f);
        GlobalManager.ChangePlayerTablets(29);
        TestHost.Tap("button_continue_tablets");
        TestHost.Wait(0.3f);
        // With one tablet picked up in the run: 1 + 29 − 25 = 5 = 4 + 1.
        Assert.Equal(4 + GameManager.GetTablets(), GlobalManager.GetPlayerTablets());
        GameObject next = Obj("scripts").GetComponent<BlocksManager>().GetLastBlock();
        // She lands on the newest block, checked to 2 decimals, near the left edge.
        Assert.Equal(next.transform.position.y + 0.25f + Up, Granny.transform.position.y, 2);
        Assert.InRange(Granny.transform.position.x, -5.8f, -5f);
    }

    [Fact]
    public void ContinueByRewardedVideo()
    {
        TestHost.Start("test");
        TestHost.Wait(4.5f);
        // Leaves out tablets picked up during the run, so only a charge for the video would break
        // the equality.
        int tablets = GlobalManager.GetPlayerTablets() - GameManager.GetTablets();
        TestHost.Tap("button_continue_ads");
        TestHost.Wait(3.5f);
        Assert.Contains(State, new[] { S.stay, S.moveRight });
        Assert.Equal(tablets + GameManager.GetTablets(), GlobalManager.GetPlayerTablets());
        Assert.False(Shown("panel_continue"));
    }

    [Fact]
    public void ClosingTheContinuePanelEndsTheRunInReplay()
    {
        TestHost.Start("test");
        GoogleGamesHandler.AuthenticateGoogleServices();
        // Cleared so only steps from this run are counted.
        PlayGamesPlatform.AchievementSteps.Clear();
        TestHost.Wait(4.5f);
        TestHost.Tap("button_continue_close");
        TestHost.Wait(2f);
        Assert.StartsWith("replay", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayGamesPlatform.AchievementSteps["YOUR_ACHIEVEMENT_5_CATS_ID"]);
        Assert.Equal(1, PlayGamesPlatform.AchievementSteps["YOUR_ACHIEVEMENT_100_TABLETS_ID"]);
    }

    [Fact]
    public void NativeAdShownEveryOtherTimeAndClicked()
    {
        TestHost.Start("test");
        GameObject native = Obj("native_ads");
        Assert.NotNull(native.GetComponent<SpriteRenderer>().sprite);
        CBInPlay ad = Chartboost.getInPlay(CBLocation.Default);
        int clicks = ad.clicks;
        TestHost.Tap("native_ads");
        TestHost.Tap("native_ads");
        // Two taps count as a single click.
        Assert.Equal(clicks + 1, ad.clicks);
        native.SetActive(false);
        native.SetActive(true);
        // Re-enabling the object shows no ad this time.
        Assert.Null(native.GetComponent<SpriteRenderer>().sprite);
        Assert.False(native.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
    }
}
