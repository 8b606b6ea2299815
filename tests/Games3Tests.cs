using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Quack Snacks, Quack's Apples and Round and Round: each opened as UIGames opens it and played through
// its own buttons, drags and the callbacks the engine raises.
public class Games3Tests : GameFixture
{
    // What UIGames.openGame does for a stage: the last scene (PlayingStageID), the timer, the screen's prefab, then Visible.
    static void Open(int stageId, string screen, System.Action show)
    {
        FileMgr.Get.LoadFileResource();
        GameData.Setting.Language = ELanguage.EN;
        GameData.GameRecord = new TGameRecord();
        GameData.LastScene = new TLastScene(true) { StageID = stageId, IsVideo = false };
        GameData.PlayingSecond = 0;
        Singleton<ResourceMgr>.Get.LoadUI(screen, () => show());
        Engine.Tick();
        Engine.Tick();
    }

    // The clips AudioMgr is playing now (its sources are children named after the clip).
    static List<string> Playing()
    {
        return AudioMgr.Get.transform.Cast<Transform>().Where(t => t.gameObject.GetComponentsInChildren<AudioSource>(true)
            .Any(a => a.gameObject == t.gameObject && a.isPlaying)).Select(t => t.name).ToList();
    }

    static string Sequence(GAF.Core.GAFMovieClip clip) { return clip.sequenceIndexToName(clip.getCurrentSequenceIndex()); }
    static string BestLabel() { return UIFinish.Get.GetComponent<UIFinishComponent>().LabelTop.text; }

    static UIQuackSnacksComponent OpenQuackSnacks()
    {
        Open(4, "UIQuackSnacks", () => UIQuackSnacks.Visible = true);
        return UIQuackSnacks.Get.GetComponent<UIQuackSnacksComponent>();
    }

    static GameObject Up(UIQuackSnacksComponent c, string name) { return c.AnchorUp.transform.Find(name).gameObject; }
    static List<Transform> Pieces(UIQuackSnacksComponent c) { return c.AnchorDown.transform.Cast<Transform>().ToList(); }

    // Drops each piece on the first hole that takes it (a refused piece is back where it started).
    static void FillHoles(UIQuackSnacksComponent c)
    {
        var holes = c.AnchorUp.transform.Cast<Transform>().Where(t => t.gameObject.tag == "Hole").ToList();
        foreach (Transform piece in Pieces(c))
            foreach (Transform hole in holes)
            {
                UICamera.Drag(piece.gameObject, new Vector2(0, 300), hole.gameObject);
                if (!piece.position.Equals(piece.GetComponent<UIDragDropItemQuack>().OriginalPosition)) break;
            }
    }

    // The tree drops the ball; it rolls to the duck, whose animation raises NextAppear: success voice, dance, next stage.
    static void BallReachesQuack(UIQuackSnacksComponent c, float seconds = 6f)
    {
        c.ButtonTree.SendMessage("OnClick");
        c.AnimatorQuack.gameObject.SendMessage("NextAppear");
        Engine.Run(seconds);
    }

    [Fact]
    public void QuackSnacksPlaysFourStagesToTheFinishScreen()
    {
        UIQuackSnacksComponent c = OpenQuackSnacks();
        Engine.Run(0.2f);
        Assert.Contains("intro_1", Playing());
        c.ButtonSkip.SendMessage("OnClick");
        Assert.False(c.ButtonSkip.gameObject.activeSelf);
        Assert.True(c.ButtonRestart.gameObject.activeSelf);

        // Wrong: a piece dropped off the holes goes back; the ball falls through the open hole to the humming bird.
        Transform piece = Pieces(c)[0];
        Vector3 from = piece.position;
        UICamera.Drag(piece.gameObject, new Vector2(0, 300), c.ButtonTree.gameObject);
        Assert.Equal(from, piece.position);
        c.ButtonTree.SendMessage("OnClick");
        Assert.Equal("Drop", c.AnimatorChirp.CurrentState);
        c.HummingBird.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = c.Ball });
        Engine.Run(1.1f);
        Assert.False(c.Ball.activeSelf);
        Assert.Contains(Playing(), v => v.StartsWith("missing_"));

        // Right: every hole filled cheers; the ball reaching the duck brings the dance, then the next stage.
        for (int stage = 0; stage < 4; stage++)
        {
            FillHoles(c);
            Assert.Contains("done_4", Playing());
            BallReachesQuack(c, 2.1f);
            Assert.True(c.UIEndScene.activeSelf);
            Assert.Equal("Dance", c.AnimatorQuackDance.CurrentState);
            Engine.Run(4f);
            Assert.Equal(stage == 3, UIFinish.Visible);
        }
        Assert.Equal("Best time: 26 seconds", BestLabel());

        UIFinish.Get.GetComponent<UIFinishComponent>().ButtonRestart.SendMessage("OnClick");
        Assert.False(UIFinish.Visible);
        Assert.False(c.UIEndScene.activeSelf);
        Assert.NotEmpty(Pieces(c));
    }

    [Fact]
    public void QuackSnacksPlankTakesTwoHolesAndAHeldHoleRefusesAPiece()
    {
        UIQuackSnacksComponent c = OpenQuackSnacks();
        c.ButtonSkip.SendMessage("OnClick");
        for (int stage = 0; stage < 3; stage++)
        {
            FillHoles(c);
            BallReachesQuack(c);
        }
        // The last stage is always table row 11: holes 1, 3 and 4, a one-hole piece (100) and a plank (200).
        Transform single = c.AnchorDown.transform.Find("100"), plank = c.AnchorDown.transform.Find("200");
        Vector3 singleFrom = single.position, plankFrom = plank.position;

        UICamera.Drag(plank.gameObject, Vector2.zero, Up(c, "4"));
        Assert.Equal(Up(c, "3").transform.position, plank.position);
        UICamera.Drag(single.gameObject, Vector2.zero, Up(c, "4"));
        Assert.Equal(singleFrom, single.position);
        Assert.DoesNotContain("done_4", Playing());

        UICamera.Drag(single.gameObject, Vector2.zero, Up(c, "1"));
        Assert.Equal(Up(c, "1").transform.position, single.position);
        Assert.Contains("done_4", Playing());

        // Lifting the plank frees both its holes.
        UICamera.Drag(plank.gameObject, Vector2.zero, null);
        Assert.Equal(plankFrom, plank.position);
        UICamera.Drag(single.gameObject, Vector2.zero, Up(c, "4"));
        Assert.Equal(Up(c, "4").transform.position, single.position);
    }

    static UIQuacksApplesComponent OpenQuacksApples()
    {
        Open(13, "UIQuacksApples", () => UIQuacksApples.Visible = true);
        return UIQuacksApples.Get.GetComponent<UIQuacksApplesComponent>();
    }

    // The duck kicks (one second of clip), and the flying apple enters the named trigger.
    static void KickInto(UIQuacksApplesComponent c, string trigger)
    {
        c.ButtonQuackPlay.SendMessage("OnClick");
        Engine.Run(1.1f);
        c.GameGroup.transform.Find(trigger).SendMessage("OnTriggerEnter2D", c.GAFMCApple.GetComponent<Collider2D>());
    }

    [Fact]
    public void QuacksApplesPlaysFiveLevelsToTheFinishScreen()
    {
        UIQuacksApplesComponent c = OpenQuacksApples();
        Engine.Run(0.5f);
        Assert.Contains("intro_helpquack", Playing());
        c.ButtonSkip.SendMessage("OnClick");
        Assert.False(c.ButtonSkip.gameObject.activeSelf);

        // Wrong: the apple lands in the left bush; the bush shakes, a fail voice plays, the duck grabs another apple.
        KickInto(c, "Bush_L");
        Assert.True(c.GAFMCApple.GetComponent<Rigidbody2D>().simulated);
        Assert.False(c.GAFMCApple.gameObject.activeSelf);
        Assert.True(c.GAFMCBushesL.isPlaying());
        Assert.Contains("sfx_splat", Playing());
        Engine.Run(1.1f);
        Assert.Equal("grab_apple", Sequence(c.GAFMCQuackPlay));
        Engine.Run(1.1f);
        Assert.True(c.GAFMCApple.gameObject.activeSelf);
        Assert.False(c.GAFMCApple.GetComponent<Rigidbody2D>().simulated);

        // Right: into the pond; the fish splashes, then the success song, then the next level, five times.
        for (int level = 0; level < 5; level++)
        {
            KickInto(c, "Pound");
            Assert.True(c.GAFMCFish.isPlaying());
            Engine.Run(1.1f);
            Assert.True(c.SuccessGroup.activeSelf);
            Assert.Contains(Playing(), v => v.StartsWith("song"));
            Engine.Run(1.1f);
            Assert.Equal(level == 4, UIFinish.Visible);
            Assert.Equal(level < 4, c.GameGroup.activeSelf);
        }
        Assert.Equal("Best time: 20 seconds", BestLabel());

        UIFinish.Get.GetComponent<UIFinishComponent>().ButtonRestart.SendMessage("OnClick");
        Assert.False(UIFinish.Visible);
        Assert.True(c.GameGroup.activeSelf);
        Assert.False(c.ButtonRestart.gameObject.activeSelf);
        Assert.True(GameData.PlayingSecond < 0.1f);
    }

    [Fact]
    public void QuacksApplesHoleAndStuckApplesBringAnotherAndSticksTurn()
    {
        UIQuacksApplesComponent c = OpenQuacksApples();
        c.ButtonSkip.SendMessage("OnClick");

        // A tap turns a stick a step: 1, 0, -1, then back to 1 (-30 degrees).
        var stick = c.Sticks[0].GetComponent<UIQuacksApples_LogButton>();
        for (int i = 0; i < 2 && stick.RotateStatus != -1; i++) c.Sticks[0].SendMessage("OnClick");
        c.Sticks[0].SendMessage("OnClick");
        Assert.Equal(1, stick.RotateStatus);
        Assert.Equal(330, Mathf.RoundToInt(stick.transform.localEulerAngles.z));

        // A bunny hole: the bunny pops up, "my apple", another apple; a second kick while the apple flies is ignored.
        c.ButtonQuackPlay.SendMessage("OnClick");
        Engine.Run(1.1f);
        c.ButtonQuackPlay.SendMessage("OnClick");
        Assert.Equal("Default", Sequence(c.GAFMCQuackPlay));
        UICamera.Tap(c.Sticks[0]);   // nor does a stick turn: its collider is off
        Assert.Equal(1, stick.RotateStatus);
        c.GameGroup.transform.Find("Hole01").SendMessage("OnTriggerEnter2D", c.GAFMCApple.GetComponent<Collider2D>());
        Assert.StartsWith("bunny", Sequence(c.BunnyHoles[0].GAFMCBunny));
        Engine.Run(1.1f);
        Assert.Contains("fail_myapple", Playing());
        Engine.Run(2.2f);
        Assert.True(c.GAFMCApple.gameObject.activeSelf);

        // An apple resting on something for 4 seconds is stuck; leaving it in time is not.
        c.ButtonQuackPlay.SendMessage("OnClick");
        Engine.Run(1.1f);
        var touch = new Collision2D { gameObject = c.Sticks[0] };
        c.GAFMCApple.SendMessage("OnCollisionEnter2D", touch);
        Engine.Run(3f);
        c.GAFMCApple.SendMessage("OnCollisionExit2D", touch);
        Engine.Run(2f);
        Assert.DoesNotContain("fail_appplestuckgetanother", Playing());
        c.GAFMCApple.SendMessage("OnCollisionEnter2D", touch);
        Engine.Run(4.1f);
        Assert.Contains("fail_appplestuckgetanother", Playing());
        Engine.Run(2.2f);
        Assert.True(c.GAFMCApple.gameObject.activeSelf);
        Assert.False(c.GAFMCApple.GetComponent<Rigidbody2D>().simulated);

        // Restart after a won level starts over: five levels again (so no Restart), the timer from zero.
        KickInto(c, "Pound");
        Engine.Run(2.2f);
        Assert.True(c.ButtonRestart.gameObject.activeSelf);
        c.ButtonRestart.SendMessage("OnClick");
        Assert.False(c.ButtonRestart.gameObject.activeSelf);
        Assert.True(GameData.PlayingSecond < 0.1f);
    }

    static UIRoundAndRoundComponent OpenRoundAndRound()
    {
        Open(7, "UIRoundAndRound", () => UIRoundAndRound.Visible = true);
        return UIRoundAndRound.Get.GetComponent<UIRoundAndRoundComponent>();
    }

    // The active pictures in order: button1 belongs in drop slot 0, and so on.
    static List<RoundAndRoundButton> Pictures(UIRoundAndRoundComponent c) { return c.GameGroup.GetComponentsInChildren<RoundAndRoundButton>().OrderBy(b => b.name).ToList(); }

    // Intro skipped, a topic picked; the first of Peep's three lines lays out the board and plays the first
    // arrow in, each arrow's end event the next; they are let finish.
    static void OpenTopic(UIRoundAndRoundComponent c, UIButton topic)
    {
        c.ButtonSkip.SendMessage("OnClick");
        topic.SendMessage("OnClick");
        Engine.Run(5.5f);
    }

    // Drops each loose picture on the empty slot after its own: every one lands wrong.
    static void PlaceAllWrong(UIRoundAndRoundComponent c)
    {
        var loose = Pictures(c).Where(b => b.Area == ERoundAndRoundArea.Drag).ToList();
        var empty = loose.Select(b => Pictures(c).IndexOf(b)).ToList();
        for (int k = 0; k < loose.Count; k++)
            UICamera.Drag(loose[k].gameObject, new Vector2(0, 100), c.DropAy[empty[(k + 1) % empty.Count]].gameObject);
    }

    [Fact]
    public void RoundAndRoundPlacesATopicsPicturesAndReturnsToTheTopics()
    {
        UIRoundAndRoundComponent c = OpenRoundAndRound();
        UIRoundAndRound game = UIRoundAndRound.Get;
        Engine.Run(0.5f);
        Assert.Equal(UIRoundAndRound.EGameStatus.Intro, game.GameStatus);
        OpenTopic(c, c.ButtonButterflyIntro);
        Assert.Equal(UIRoundAndRound.EGameStatus.Game, game.GameStatus);
        List<RoundAndRoundButton> pictures = Pictures(c);
        Assert.Equal(6, pictures.Count);
        Assert.Equal("cycleButterfly0006", pictures[5].SpriteItem.spriteName);
        Assert.All(c.DropAy, d => Assert.Equal(1f, d.transform.localScale.x));   // all six arrows' end events
        int placed = pictures.Count(b => b.IsLock);
        Assert.InRange(placed, 1, 3);

        // Wrong: the loose pictures go back to the drag slots and Peep says how many are right.
        PlaceAllWrong(c);
        Assert.Equal(UIRoundAndRound.EGameStatus.WaitVoice, game.GameStatus);
        Assert.Equal(6 - placed, pictures.Count(b => b.Area == ERoundAndRoundArea.Drag));
        Assert.Equal("good", Sequence(c.GameScenePeepController.MCPeepAction));
        Engine.Run(1.1f);
        Assert.Contains("cycle_fail_" + placed + "right", Playing());
        Engine.Run(1f);
        Assert.Equal(UIRoundAndRound.EGameStatus.Game, game.GameStatus);

        // Right: each picture in its own slot completes the cycle; Peep replays it, then the topics come back.
        for (int i = 0; i < 6; i++)
            if (pictures[i].Area == ERoundAndRoundArea.Drag)
                UICamera.Drag(pictures[i].gameObject, new Vector2(0, 100), c.DropAy[i].gameObject);
        Assert.All(pictures, b => Assert.Equal("buttonAllRight", b.SpriteBG.spriteName));
        Assert.Equal("perfect", Sequence(c.GameScenePeepController.MCPeepAction));
        Engine.Run(9.1f);
        Assert.True(c.IntroGroup.activeSelf);
        Assert.True(c.CircleCycle.activeSelf);
        Assert.Equal(UIRoundAndRound.EGameStatus.Intro, game.GameStatus);
        Engine.Run(1f);
        Assert.Equal(UIRoundAndRound.EGameStatus.List, game.GameStatus);

        // Back while a topic's intro voice plays keeps the topics; the board does not come up later.
        c.ButtonTurtleIntro.SendMessage("OnClick");
        c.ButtonBack.SendMessage("OnClick");
        Engine.Run(6f);
        Assert.True(c.IntroGroup.activeSelf);
        Assert.False(c.GameGroup.activeSelf);
        Assert.Equal(UIRoundAndRound.EGameStatus.List, game.GameStatus);
    }

    [Fact]
    public void RoundAndRoundWrongChecksTapsArrowsAndBack()
    {
        UIRoundAndRoundComponent c = OpenRoundAndRound();
        UIRoundAndRound game = UIRoundAndRound.Get;
        OpenTopic(c, c.ButtonBirdIntro);
        List<RoundAndRoundButton> pictures = Pictures(c);

        // A four-picture cycle: its four arrows came in, each growing the next drop slot.
        Assert.Equal(4, pictures.Count);
        Assert.All(c.DropAy.Take(4), d => Assert.Equal(1f, d.transform.localScale.x));

        // A loose picture in a drop slot goes back when tapped; a placed (locked) one stays.
        RoundAndRoundButton loose = pictures.First(b => !b.IsLock), locked = pictures.First(b => b.IsLock);
        UICamera.Drag(loose.gameObject, Vector2.zero, c.DropAy[pictures.IndexOf(loose)].gameObject);
        Assert.Equal(ERoundAndRoundArea.Drop, loose.Area);
        loose.SendMessage("OnClick");
        locked.SendMessage("OnClick");
        Assert.Equal(ERoundAndRoundArea.Drag, loose.Area);
        Assert.Equal(ERoundAndRoundArea.Drop, locked.Area);

        // A wrong check after the first (which is "almost right") disappoints Peep.
        PlaceAllWrong(c);
        Engine.Run(2.1f);
        PlaceAllWrong(c);
        Assert.Equal("bad", Sequence(c.GameScenePeepController.MCPeepAction));
        Assert.True(c.GameScenePeepController.MCPeepDisappoint.isPlaying());

        // Back leaves the topic for the topic list; in the list it leaves the game.
        c.ButtonBack.SendMessage("OnClick");
        Assert.True(c.IntroGroup.activeSelf);
        Assert.Equal(UIRoundAndRound.EGameStatus.Intro, game.GameStatus);
        Engine.Run(1.1f);
        Assert.Equal(UIRoundAndRound.EGameStatus.List, game.GameStatus);
        c.ButtonBack.SendMessage("OnClick");
        Assert.False(UIRoundAndRound.Visible);
    }

    // Round and Round's voice lists rest on this: a list stopped mid-entry leaves the next list to its own times.
    [Fact]
    public void AStoppedVoiceListDoesNotAdvanceTheNextList()
    {
        AudioMgr audio = Singleton<AudioMgr>.Get;
        audio.AddVoiceList("a");
        audio.AddVoiceList("b");
        audio.PlayVoiceList();
        Engine.Run(1.5f);                       // "b" playing
        audio.StopVoiceList();
        var done = new List<int>();
        foreach (string name in new[] { "c", "d", "e" }) audio.AddVoiceList(name);
        audio.PlayVoiceList((index, end) => done.Add(index));
        Engine.Run(0.8f);                       // past the stopped "b"'s end, before "c"'s
        Assert.Empty(done);
        Engine.Run(0.4f);
        Assert.Equal(new[] { 0 }, done);

        // Clearing the voice cache (a language change) ends the list under way: its last entry is reported done.
        audio.ClearVoice();
        Engine.Run(3f);
        Assert.Equal(new[] { 0, 2 }, done);
    }
}
