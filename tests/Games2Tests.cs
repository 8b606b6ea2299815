using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GAF.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Memory Game, Night Light, Paint Splat and Puzzle, opened as UIGames opens them and played through their own buttons,
// drags and callbacks. What only a prefab holds (leaves, scenes, animals, tubes, the drop area) comes from its data file.
public class Games2Tests : GameFixture
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Error;

    public Games2Tests()
    {
        Console.SetError(log);
        FileMgr.Get.LoadFileResource();
        GameData.GameRecord = new TGameRecord();
    }

    public override void Dispose()
    {
        Console.SetError(console);
        base.Dispose();
        // An exception in a game's callback is logged and the frame goes on, as in Unity: none may happen.
        Assert.DoesNotContain("[Unity Exception]", log.ToString());
    }

    // As UIGames.openGame: the stage becomes the last scene (GameData.PlayingStageID), then the screen shows.
    static T Open<T>(int stageId, Action show) where T : Component
    {
        GameData.LastScene = new TLastScene(true) { StageID = stageId, IsVideo = false };
        show();
        return ((Component)Object.FindObjectOfType(typeof(T))).GetComponent<T>();
    }

    // The clips AudioMgr plays now (its sources are children named after the clip).
    static List<string> Playing() => AudioMgr.Get.transform.Cast<Transform>().Where(t => t.gameObject
        .GetComponentsInChildren<AudioSource>(true).Any(a => a.gameObject == t.gameObject && a.isPlaying)).Select(t => t.name).ToList();

    static void Click(Component button) => button.gameObject.SendMessage("OnClick");
    static string Seq(GAFMovieClip clip) => clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
    static bool Shown(Component c) => c.gameObject.activeSelf;

    // ---- Memory Game ----

    static UIMemoryGameComponent OpenMemory(int stageId, UIMemoryGame.EMemoryLevel level)
    {
        return Open<UIMemoryGameComponent>(stageId, () => UIMemoryGame.Get.Play(level));
    }

    // Taps a leaf: it turns over and shows its picture (the first or second of the turn), whose name is then spoken.
    static string Flip(UIMemoryGameComponent c, int leaf, int nth)
    {
        Click(c.ButtonLeaves[leaf]);
        Engine.Run(0.5f);
        string picture = c.TextureLeafBackAy[nth].material.GetTexture("_MainTex").name;
        Engine.Run(1f);
        return picture;
    }

    [Fact]
    public void MemoryGameMatchesPairsOfLeavesAndDealsANewRound()
    {
        UIMemoryGameComponent c = OpenMemory(10, UIMemoryGame.EMemoryLevel.Easy);
        Assert.Contains("turnover", Playing());
        Click(c.ButtonSkip);
        Assert.False(Shown(c.ButtonSkip));
        Assert.Equal((2, 4), (c.GridLeafs.maxPerLine, c.GridLeafs.transform.childCount));
        bool wrong = false;
        for (int round = 0; !wrong; round++)
        {
            Assert.True(round < 20, "no round began with two different pictures");
            string a = Flip(c, 0, 0), b = Flip(c, 1, 1);
            wrong = a != b;
            // Two different pictures turn back; a pair leaves the board.
            Assert.Equal(wrong ? "wrong" : "right", Seq(c.MovieClipPeep));
            Assert.Equal(wrong, Shown(c.ButtonLeaves[1]));
            Engine.Run(1f);
            int next = 2;
            if (wrong)
            {
                int partner = Flip(c, 2, 0) == a ? 0 : 1;
                Flip(c, partner, 1);
                Assert.Equal("right", Seq(c.MovieClipPeep));
                Assert.True(Playing().Contains("goodjob") || Playing().Contains("nicegoing"));
                Engine.Run(1f);
                Assert.True(Shown(c.ButtonRestart));
                next = 1 - partner;
            }
            Flip(c, next, 0);
            Flip(c, 3, 1);
            Engine.Run(1f);
            Assert.Contains("gotthemall", Playing());
            // Peep's success clip ends and a new round is dealt.
            Engine.Run(2.5f);
            Assert.All(c.ButtonLeaves.Take(4), leaf => Assert.True(Shown(leaf)));
        }
    }

    [Fact]
    public void MemoryNormalLevelDealsEachPictureTwiceAndTakesOneTapAtATime()
    {
        UIMemoryGameComponent c = OpenMemory(16, UIMemoryGame.EMemoryLevel.Normal);
        Assert.Equal((4, 8, 8), (c.GridLeafs.maxPerLine, c.GridLeafs.transform.childCount, c.TempGroup.transform.childCount));
        Click(c.ButtonLeaves[0]);
        Engine.Run(0.5f);
        Assert.False(Shown(c.TextureLeafBackAy[0]));
        // The tutorial ends with its voice; a second tap while the first leaf turns, and the same leaf again, count for nothing.
        Engine.Run(1f);
        Click(c.ButtonLeaves[0]);
        Click(c.ButtonLeaves[1]);
        Engine.Run(0.5f);
        Assert.False(Shown(c.TextureLeafBackAy[1]));
        var seen = new List<string> { c.TextureLeafBackAy[0].material.GetTexture("_MainTex").name };
        Engine.Run(1f);
        Click(c.ButtonLeaves[0]);
        Assert.Equal("loop", Seq(c.MovieClipPeep));
        for (int k = 1; k < 8; k++)
        {
            seen.Add(Flip(c, k, k % 2));
            if (k % 2 == 1) Engine.Run(1f);
        }
        Assert.Equal(new[] { 2, 2, 2, 2 }, seen.GroupBy(p => p).Select(g => g.Count()));
    }

    // ---- Night Light ----

    static UINightLightComponent OpenNightLight()
    {
        return Open<UINightLightComponent>(5, () => UINightLight.Visible = true);
    }

    // A tap on the flashlight ends the intro: Peep turns the light on, speaks, turns it off and the search begins.
    static void StartSearch(UINightLightComponent c)
    {
        Click(c.ButtonFlashLight);
        Engine.Run(2.2f);
        Assert.True(c.GameObjectLightGroup.activeSelf);
    }

    static string State(UINightLightAnimal animal) => animal.AnimatorAnimal.CurrentState;

    [Fact]
    public void NightLightFindsTheHiddenAnimalsRoundByRoundToTheFinish()
    {
        UINightLightComponent c = OpenNightLight();
        Assert.Contains("intro_1", Playing());
        Assert.False(Shown(c.ButtonRestart));
        for (int round = 1; round <= 5; round++)
        {
            StartSearch(c);
            Assert.Equal(round, c.GameAnimals.Count(Shown));
            for (int a = 0; a < round; a++)
            {
                Click(c.GameAnimals[a].ButtonAnimal);
                Assert.StartsWith("Catch_", State(c.GameAnimals[a]));
                Assert.Equal("PeepTurn_Turn", c.AnimatorPeepTurn.CurrentState);
                if (round == 2 && a == 0)
                {
                    // A tap while the caught animal runs off is not taken.
                    Click(c.GameAnimals[1].ButtonAnimal);
                    Assert.StartsWith("Idle_", State(c.GameAnimals[1]));
                }
                Engine.Run(1.6f);
            }
            Engine.Run(3.5f);
            Assert.True(c.TransformSuccessScene.gameObject.activeSelf);
            Assert.Equal("Success_Shadow", c.AnimatorDance.CurrentState);
            Engine.Run(2f);   // the dance clip ends
            Assert.Equal(round < 5, c.GameObjectIntroGroup.activeSelf && Shown(c.ButtonRestart));
        }
        // The finish shows the time played as a new best (lower is better).
        Assert.True(UIFinish.Visible);
        float best = GameData.GameRecord.GetStageScore(5, true);
        Assert.InRange(best, 30f, 120f);
        Assert.Contains(Mathf.RoundToInt(best).ToString(), UIFinish.Get.GetComponent<UIFinishComponent>().LabelTop.text);
    }

    [Fact]
    public void NightLightHidesAnimalsAtTheTableSpotsAndRemindsTheChildWhoWaits()
    {
        UINightLightComponent c = OpenNightLight();
        StartSearch(c);
        UINightLightAnimal animal = c.GameAnimals[0];
        string name = State(animal).Substring("Idle_".Length);
        int scene = Array.FindIndex(c.Scenes, s => Shown(s));
        SpriteRenderer body = animal.GetComponent<SpriteRenderer>();
        if (name == "bat") Assert.Equal(-10, body.sortingOrder);
        else
        {
            // The animal peeks out from behind its spot, placed by the shipped nightlighthidingspots row.
            SpriteRenderer spot = c.Scenes[scene].SceneObjects.Single(s => s.sortingOrder == body.sortingOrder + 1);
            TNightLightHidingSpot row = GameData.GetNightLightHidingSpot(scene, name, spot.name);
            Assert.Equal(spot.transform.localPosition + row.Offset, animal.transform.localPosition);
            Assert.Equal(row.Oriented == -1, body.flipX);
        }
        // Three reminders 20 s apart, then a hint with the count left.
        Engine.Run(1.6f);
        foreach (string reminder in new[] { "looking_1", "looking_2", "looking_3", "thereare_1_hint" })
        {
            Engine.Run(20f);
            Assert.Contains(reminder, Playing());
        }
        // Restart waits for the first round to be cleared.
        c.GetComponent<UINightLight>().OnRestart();
        Assert.True(Shown(animal) && c.GameObjectLightGroup.activeSelf);
    }

    // ---- Paint Splat ----

    static UIPaintSplatComponent OpenPaintSplat()
    {
        UIPaintSplatComponent c = Open<UIPaintSplatComponent>(8, () => UIPaintSplat.Visible = true);
        // Quack greets, asks for a tube, then Chirp shows the colour to match.
        Assert.Contains("hiquack", Playing());
        Engine.Run(2.1f);
        Assert.Contains("canyoumatch", Playing());
        Engine.Run(1.1f);
        return c;
    }

    static Color Rgb(byte[] c) => new Color32(c[0], c[1], c[2], 255);

    // Quack jumps to the tube, it squirts, and the splat shows the mix.
    static void Squirt(UIPaintSplatComponent c, int tube) { Click(c.ButtonToothpastes[tube]); Engine.Run(1.5f); }

    [Fact]
    public void PaintSplatMixesTheTubesToChirpsColourAndSpraysForANewOne()
    {
        UIPaintSplatComponent c = OpenPaintSplat();
        TPaintSplatGoal goal = GameData.PaintSplatGoal.Single(g => g.Sequence == Seq(c.ChirpGoal));
        int[] tubes = Enumerable.Range(0, 3).Where(i => goal.Goal1[i] > 0).ToArray();
        // Each mix short of the goal is answered with a "woo", the goal's mix with "you matched".
        for (int k = 0; k < tubes.Length; k++)
        {
            Squirt(c, tubes[k]);
            Assert.True(Seq(c.Toothpastes[tubes[k]]) == "squirt1" && Shown(c.TexturePaint));
            if (k < tubes.Length - 1) Assert.Contains(Playing(), p => p.StartsWith("woo"));
        }
        Assert.Contains("youmatched", Playing());
        Assert.Equal(Rgb(goal.Color), c.TexturePaint.color);
        Assert.True(Shown(c.ButtonRestart));
        // The hose washes the splat away and Chirp shows a new colour.
        Click(c.ButtonSpray);
        Assert.Equal("enab", Seq(c.Hose));
        Engine.Run(1.5f);
        Assert.False(Shown(c.TexturePaint) || Shown(c.ButtonRestart));
        Engine.Run(8f);
        Assert.Contains("canyoumatch", Playing());
    }

    [Fact]
    public void PaintSplatTakesTwoSquirtsATubeAndNoTapWhileQuackJumps()
    {
        UIPaintSplatComponent c = OpenPaintSplat();
        Click(c.ButtonToothpastes[0]);
        Click(c.ButtonToothpastes[1]);
        Assert.Equal("x to b", Seq(c.QuackJump));
        Engine.Run(1.5f);
        Assert.Equal(Color.blue, c.TexturePaint.color);
        Squirt(c, 0);
        Assert.Equal("squirt2", Seq(c.Toothpastes[0]));
        Click(c.ButtonToothpastes[0]);
        Engine.Run(0.6f);
        Assert.Contains("tubeempty", Playing());
        Engine.Run(1f);
        Assert.Equal(Color.blue, c.TexturePaint.color);
        // Two blue and two yellow is green's second recipe in the shipped paintsplat table.
        Squirt(c, 1);
        Squirt(c, 1);
        TPaintSplatGoal green = GameData.PaintSplatGoal.Single(g => g.Sequence == "green");
        Assert.Equal(Rgb(green.Color), c.TexturePaint.color);
        Assert.Contains(Seq(c.ChirpGoal) == "green" ? "youmatched" : "woo", string.Join(",", Playing()));
    }

    // ---- Puzzle ----

    // The board is 1920x1080 with a drop area (a container whose DragDropScale says puzzle area); the tray lies below it.
    static UIPuzzleComponent OpenPuzzle(int stageId, UIPuzzle.EPuzzleLevel level)
    {
        return Open<UIPuzzleComponent>(stageId, () => UIPuzzle.Get.Play(level));
    }

    static GameObject Area(UIPuzzleComponent c) => c.GameObjectPuzzleRoot.transform.Find("PuzzleArea").gameObject;

    // A touch ends the tutorial; the pieces are cut and laid in the tray.
    static DragDropPuzzle[] Pieces(UIPuzzleComponent c)
    {
        Engine.Touch(Vector2.zero);
        Engine.Run(2.1f);
        Assert.False(UITutorial.Visible);
        return c.Grid16X9.GetComponentsInChildren<DragDropPuzzle>().OrderBy(p => p.PosY * 10 + p.PosX).ToArray();
    }

    // The touch drags a piece straight up out of the tray, or within the board to a place, and lets go over the area.
    static void DragUp(UIPuzzleComponent c, DragDropPuzzle piece) => DragBy(c, piece, new Vector2(0, 540));
    static void DragTo(UIPuzzleComponent c, DragDropPuzzle piece, Vector3 place) => DragBy(c, piece, (Vector2)(place - piece.transform.localPosition));

    static void DragBy(UIPuzzleComponent c, DragDropPuzzle piece, Vector2 delta) { UICamera.Drag(piece.gameObject, delta, Area(c)); Engine.Run(0.1f); }

    [Fact]
    public void PuzzlePiecesDraggedToTheirPlaceCompleteThePictureAndTheNextOneIsCut()
    {
        UIPuzzleComponent c = OpenPuzzle(11, UIPuzzle.EPuzzleLevel.Easy);
        Assert.Contains("intro_1", Playing());
        Assert.Equal("3 X 2", c.LabelLevel.text);
        // Once the label has gone (2 s), a touch still ends the tutorial and its voice.
        Engine.Run(2.5f);
        Engine.Touch(Vector2.zero);
        Engine.Run(0.1f);
        Assert.DoesNotContain("intro_3", Playing());
        DragDropPuzzle[] pieces = Pieces(c);
        Assert.Equal(6, pieces.Length);
        string picture = c.TextureBG.mainTexture.name;
        // Dropped between the rows: too far from its place, it stays loose; near its place it snaps in and is fixed.
        DragUp(c, pieces[0]);
        Assert.Equal(0f, pieces[0].transform.localPosition.y);
        Assert.True(pieces[0].IsInPuzzleArea && pieces[0].interactable);
        Assert.Contains("click", Playing());
        DragTo(c, pieces[0], pieces[0].RightPos + new Vector3(30, -20));
        Assert.Equal(pieces[0].RightPos, pieces[0].transform.localPosition);
        Assert.False(pieces[0].interactable);
        Assert.Contains("LivesPop", Playing());
        // The hint shows a piece's place only while it is dragged, once the hint is on: the finger takes each piece
        // up out of the tray onto the hint.
        GameObject Hint() => c.TexturePrompt.gameObject.activeInHierarchy ? c.TexturePrompt.gameObject : null;
        UICamera.Drag(pieces[1].gameObject, Hint);
        Assert.False(pieces[1].IsInPuzzleArea);
        Click(c.TogglePrompt);
        foreach (DragDropPuzzle piece in pieces.Skip(1))
        {
            UICamera.Drag(piece.gameObject, Hint);
            Engine.Run(0.1f);
            Assert.Equal(piece.RightPos, piece.transform.localPosition);
            Assert.False(piece.interactable);
        }
        Assert.Contains("Harp", Playing());
        Assert.True(UINext.Visible);
        Click(UINext.Get.GetComponent<UINextComponent>().ButtonNext);
        Engine.Run(0.5f);
        Assert.False(UINext.Visible);
        Assert.NotEqual(picture, c.TextureBG.mainTexture.name);
        Assert.Equal(6, c.Grid16X9.transform.childCount);
        Assert.All(c.Grid16X9.GetComponentsInChildren<DragDropPuzzle>(), p => Assert.True(p.interactable));
    }

    [Fact]
    public void PuzzleNeighboursPlacedSideBySideJoinAndSnapTogether()
    {
        UIPuzzleComponent c = OpenPuzzle(11, UIPuzzle.EPuzzleLevel.Easy);
        DragDropPuzzle[] pieces = Pieces(c);
        DragDropPuzzle top = pieces[0], bottom = pieces[3];     // (0,0) and (0,1)
        DragUp(c, top);
        DragTo(c, top, new Vector3(-300, 250));
        DragUp(c, bottom);
        DragTo(c, bottom, new Vector3(-280, -270));
        Assert.Equal(top.GroupNo, bottom.GroupNo);
        Assert.Equal(new Vector3(-300, -290), bottom.transform.localPosition);
        Assert.True(top.interactable);
        // Dragging one piece of the group brings the other along, and both snap in.
        DragTo(c, top, top.RightPos);
        Assert.Equal(bottom.RightPos, bottom.transform.localPosition);
        Assert.False(top.interactable || bottom.interactable);
        Assert.Equal(4, pieces.Count(p => p.interactable));
    }

    [Fact]
    public void PuzzleKitCutsTheHardBoardWithMatchingJoints()
    {
        // The kit's cell draws joint masks (from its data file): the flat edge and two shapes.
        UIPuzzleComponent c = OpenPuzzle(15, UIPuzzle.EPuzzleLevel.Hard);
        PuzzleTexture kit = (PuzzleTexture)Object.FindObjectOfType(typeof(PuzzleTexture));
        Assert.Equal("5 X 4", c.LabelLevel.text);
        Pieces(c);
        var cells = kit.rootCells.GetComponentsInChildren<CellGroup>(true).ToDictionary(g => (g.cells[0].data.posX, g.cells[0].data.posY), g => g.cells[0].draw);
        Assert.Equal(20, cells.Count);
        foreach (var cell in cells)
        {
            (int x, int y) = cell.Key;
            DC_CellDraw d = cell.Value.dataDraw;
            // Border edges are flat, inner ones shaped; a shared edge is the neighbour's shape turned the other way.
            Assert.Equal((y == 0, x == 4, y == 3, x == 0), (d.joints[0] == 0, d.joints[1] == 0, d.joints[2] == 0, d.joints[3] == 0));
            if (x > 0) Assert.Equal((cells[(x - 1, y)].dataDraw.joints[1], !cells[(x - 1, y)].dataDraw.invs[1]), (d.joints[3], d.invs[3]));
            if (y > 0) Assert.Equal((cells[(x, y - 1)].dataDraw.joints[2], !cells[(x, y - 1)].dataDraw.invs[2]), (d.joints[0], d.invs[0]));
            // Each edge carries a copy of its mask, mirrored inwards for a slot.
            Transform[] edges = cell.Value.transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
            Assert.Equal(4, edges.Length);
            for (int side = 0; side < 4; side++)
                Assert.Equal(("joint" + d.joints[side] + "(Clone)", d.invs[side]), (edges[side].name, edges[side].localScale.y < 0));
        }
    }
}
