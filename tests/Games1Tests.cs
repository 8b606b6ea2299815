using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Hop To It, Which Fish, House Hunt and Fish Swish, each opened as UIGames opens it and played
/// through its buttons and the animation events the engine would raise.
/// </summary>
public class Games1Tests : GameFixture
{
    public Games1Tests()
    {
        FileMgr.Get.LoadFileResource();
        GameData.Setting.Language = ELanguage.EN;
        GameData.GameRecord = new TGameRecord();
    }

    // What UIGames.WaitToggleChange/openGame do for a stage: the prefab through ResourceMgr, the
    // last scene, then the screen shown.
    static T Open<T>(int stageId) where T : UIBase<T>
    {
        Singleton<ResourceMgr>.Get.LoadUI(typeof(T).Name, () =>
        {
            GameData.LastScene = new TLastScene(true) { StageID = stageId, IsVideo = false };
            UIBase<T>.Visible = true;
        });
        Engine.Run(0.1f);
        Assert.True(UIBase<T>.Visible);
        return UIBase<T>.Get;
    }

    static void Click(Component button) => button.gameObject.SendMessage("OnClick");

    // The voice or sound of that name is playing.
    static bool Playing(string name) =>
        Singleton<AudioMgr>.Get.transform.Cast<Transform>().Any(t => t.name == name && t.GetComponent<AudioSource>().isPlaying);

    static void Until(System.Func<bool> done, float seconds)
    {
        for (float t = 0; !done() && t < seconds; t += Engine.Step) Engine.Tick();
        Assert.True(done(), "not within " + seconds + " s");
    }

    // ---------------------------------------------------------------- Hop To It

    class Frog
    {
        public UIHopToItComponent C;
        public UIFrogComponent Events;
        public float Slot;

        public int At => Mathf.RoundToInt(C.TransformFrog.localPosition.x / Slot);
        public bool PadAt(int slot) => C.TransformPadAy.Any(p => p.gameObject.activeSelf && Mathf.RoundToInt(p.localPosition.x / Slot) == slot);
        public int FirstPad => PadAt(At + 1) ? 1 : PadAt(At + 2) ? 2 : 3;

        // A press of the strength button, then the jump clip's take-off and landing.
        public void Hop(int strength)
        {
            Click(C.ButtonJumpAy[strength - 1]);
            Engine.Run(0.2f * strength + 0.2f);
        }
    }

    static Frog OpenHopToIt()
    {
        var c = Open<UIHopToIt>(1).GetComponent<UIHopToItComponent>();
        return new Frog { C = c, Events = c.TransformFrog.GetComponent<UIFrogComponent>(), Slot = c.TransformPadAy[1].localPosition.x };
    }

    // Hops to the nearest pad ahead; with no pad within reach, onto the bank at slot 35, past the
    // board's 35 slots (0-34). Returns the hops made.
    static int HopToTheEnd(Frog frog)
    {
        int hops = 0;
        while (!UIFinish.Visible && hops < 40)
        {
            int from = frog.At, strength = frog.FirstPad;
            if (!frog.PadAt(from + strength))
                strength = from >= 32 ? 35 - from : throw new System.Exception("no pad within reach of slot " + from);
            frog.Hop(strength);
            Assert.False(Playing("oops"), "fell from slot " + from + " hopping " + strength);
            hops++;
            Engine.Run(from + strength >= 35 ? 6f : 2f);
        }
        return hops;
    }

    [Fact]
    public void HopToItCountsHopsDropsTheFrogInAGapAndFinishesAtTheBank()
    {
        Frog frog = OpenHopToIt();
        Click(frog.C.ButtonSkip);
        Assert.False(frog.C.ButtonSkip.gameObject.activeSelf);

        // A hop onto a pad: the count shows and is spoken, the board scrolls and restart appears.
        int first = frog.FirstPad;
        frog.Hop(first);
        Engine.Run(0.1f);
        Assert.True(frog.Events.LabelHopCount.text == "1" && Playing("01"));
        Assert.StartsWith("Land", frog.C.TransformPadAy[first].GetComponent<UIPadComponent>().AnimatorPad.CurrentState);
        Engine.Run(2f);
        Assert.True(frog.At == first && frog.C.ButtonRestart.gameObject.activeSelf);

        // A hop into a gap: the frog falls, "oops", and the board starts over.
        int gap;
        for (; (gap = Enumerable.Range(1, 3).FirstOrDefault(k => !frog.PadAt(frog.At + k))) == 0; Engine.Run(2f)) frog.Hop(1);
        frog.Hop(gap);
        Assert.True(Playing("oops") && frog.C.AnimatorFrog.Integers["Status"] == 3 + gap);
        Engine.Run(0.5f);
        Assert.False(frog.C.TransformFrog.gameObject.activeSelf);
        Engine.Run(3f);
        Assert.True(frog.C.TransformFrog.gameObject.activeSelf && frog.At == 0 && !frog.C.ButtonRestart.gameObject.activeSelf);
        Assert.Equal(0, frog.C.AnimatorFrog.Integers["Status"]);

        // The whole board, then the finish screen with the hops of this run.
        int hops = HopToTheEnd(frog);
        Assert.Equal(hops, GameData.GameRecord.GetStageScore(1));
        Assert.Equal("Fewest hops: " + hops, UIFinish.Get.GetComponent<UIFinishComponent>().LabelTop.text);
        Click(UIFinish.Get.GetComponent<UIFinishComponent>().ButtonRestart);
        Assert.False(UIFinish.Visible);
    }

    [Fact]
    public void HopToItTakesNoHopDuringTheTutorialNorASecondOneMidHop()
    {
        Frog frog = OpenHopToIt();
        Click(frog.C.ButtonJumpAy[0]);
        Assert.False(frog.C.AnimatorFrog.Integers.ContainsKey("Status"));
        Engine.Run(10f);
        Assert.True(Playing("letsgo"));

        int first = frog.FirstPad;
        frog.Hop(first);
        Click(frog.C.ButtonJumpAy[first % 3]);
        Assert.Equal(0, frog.C.AnimatorFrog.Integers["Status"]);
        Engine.Run(2f);
        Assert.True(frog.Events.LabelHopCount.text == "1" && frog.At == first);

        // Restart between hops puts the frog back at the start.
        Click(frog.C.ButtonRestart);
        Assert.True(frog.At == 0 && !frog.C.ButtonRestart.gameObject.activeSelf);
    }

    // ---------------------------------------------------------------- Which Fish

    static UIWhichFishComponent OpenWhichFish() => Open<UIWhichFish>(2).GetComponent<UIWhichFishComponent>();

    // The choice button whose fish has (or has not) that body colour.
    static UIButton Choice(UIWhichFishComponent c, Color body, bool same) =>
        c.ButtonChoiceAy.First(b => b.GetComponent<UIFishButtonComponent>().Body.color.Equals(body) == same);

    static Color FishBody(UIWhichFishComponent c, int index) =>
        c.TransformFishGroup.Cast<Transform>().ElementAt(index).GetComponent<UIFishComponent>().Body.color;

    [Fact]
    public void WhichFishFillsTheBlankFishWithTheRightChoiceAndDancesToTheNextPattern()
    {
        UIWhichFishComponent c = OpenWhichFish();
        // The first pattern is seven fish of one colour; no choice counts during the tutorial.
        Color answer = FishBody(c, 0);
        Click(Choice(c, answer, true));
        Engine.Run(6f);
        Assert.Equal(Color.white, FishBody(c, 7));

        // A wrong choice: "try again", and no choice counts while it speaks.
        Click(Choice(c, answer, false));
        Assert.True(Playing("mmmNotThatOne") || Playing("ohSorry") || Playing("tryAgain"));
        Click(Choice(c, answer, true));
        Assert.False(Playing("goodJob") || Playing("youGotIt"));
        Engine.Run(1.1f);

        Click(Choice(c, answer, true));
        Assert.True(Playing("goodJob") || Playing("youGotIt"));
        Engine.Run(1.1f);
        Assert.True(FishBody(c, 7).ToString() == answer.ToString() && !c.GameObjectGameGroup.activeSelf);

        // The success scene: Quack's clip, the fish walks in and dances; its end leads to the next
        // pattern.
        var success = (UIWhichFishSuccessComponent)Object.FindObjectOfType(typeof(UIWhichFishSuccessComponent));
        Engine.Run(1.1f);
        Assert.Equal("fish_Walk", success.AnimatorSuccessFish.CurrentState);
        Engine.Run(1.1f);
        Assert.Equal("fish_Dance", success.AnimatorSuccessFish.CurrentState);
        Engine.Run(10.1f);   // the dance clip ends, "letPlayAgain", the next pattern's intro
        Assert.True(c.GameObjectGameGroup.activeSelf && !success.gameObject.activeSelf && FishBody(c, 7).Equals(Color.white));
        Assert.NotEqual(FishBody(c, 0), FishBody(c, 1));

        // Restart, shown from the second pattern on, starts a new set of seven: one colour again.
        Click(c.ButtonRestart);
        Assert.False(c.ButtonRestart.gameObject.activeSelf);
        for (int i = 1; i < 7; i++) Assert.Equal(FishBody(c, 0), FishBody(c, i));
    }

    // ---------------------------------------------------------------- House Hunt

    class Leaves
    {
        public UIHouseHuntComponent C;
        public readonly Dictionary<int, string> Seen = new Dictionary<int, string>();
        public int Right, Wrong;

        public bool Open(int leaf) => C.ButtonLeaves[leaf].gameObject.activeSelf;

        static bool Pair(string a, string b) =>
            GameData.HouseHuntData.Any(h => (h.House == a && h.Animals.Contains(b)) || (h.House == b && h.Animals.Contains(a)));

        static int First(IEnumerable<int> leaves, System.Func<int, bool> match) => leaves.Where(match).DefaultIfEmpty(-1).First();

        // A tap on a leaf: it flips over and the house or animal on it says its name.
        void Flip(int leaf)
        {
            Click(C.ButtonLeaves[leaf]);
            Engine.Run(0.5f);
            foreach (THouseHuntData h in GameData.HouseHuntData)
                foreach (string name in h.Animals.Append(h.House))
                    if (Playing(name)) Seen[leaf] = name;
            Assert.True(Seen.ContainsKey(leaf));
            Engine.Run(1f);
        }

        // Plays as a child with a good memory: a known pair, else a new leaf and then its partner
        // if seen before, else another new leaf. A house and its animal leave the board, any other
        // two flip back.
        public void PlayAll()
        {
            for (int turns = 0; Right < 6 && turns < 20; turns++)
            {
                List<int> open = Enumerable.Range(0, 12).Where(Open).ToList();
                int a = First(open, i => Seen.ContainsKey(i) && First(open, j => j != i && Seen.ContainsKey(j) && Pair(Seen[i], Seen[j])) >= 0);
                Flip(a >= 0 ? a : a = First(open, i => !Seen.ContainsKey(i)));
                Assert.True(Playing(GameData.HouseHuntData.Any(h => h.House == Seen[a]) ? "who" : "where"));
                Engine.Run(1f);
                int b = First(open, j => j != a && Seen.ContainsKey(j) && Pair(Seen[a], Seen[j]));
                Flip(b >= 0 ? b : b = First(open, j => j != a && !Seen.ContainsKey(j)));
                bool pair = Pair(Seen[a], Seen[b]);
                Assert.True(pair ? !Open(a) && !Open(b) && (Playing("goodjob") || Playing("nicegoing"))
                    : Open(a) && Open(b) && C.MovieClipPeep.sequenceIndexToName(C.MovieClipPeep.getCurrentSequenceIndex()) == "wrong");
                if (pair) Right++; else Wrong++;
                Engine.Run(1.1f);
            }
        }
    }

    static Leaves OpenHouseHunt() => new Leaves { C = Open<UIHouseHunt>(3).GetComponent<UIHouseHuntComponent>() };

    [Fact]
    public void HouseHuntPairsEachHouseWithItsAnimalAndFinishesWithTheTime()
    {
        Leaves leaves = OpenHouseHunt();
        Assert.True(Playing("intro"));
        Click(leaves.C.ButtonSkip);
        Assert.False(leaves.C.ButtonSkip.gameObject.activeSelf);

        leaves.PlayAll();
        Assert.True(leaves.Right == 6 && leaves.Wrong > 0 && leaves.C.ButtonRestart.gameObject.activeSelf);

        // "gotthemall", Peep's success clip, then the finish screen with the seconds played; a new
        // board is dealt behind it.
        Assert.True(Playing("gotthemall"));
        float played = GameData.PlayingSecond;
        Engine.Run(2.2f);
        Assert.True(UIFinish.Visible);
        Assert.Equal(played + 2.2f, GameData.GameRecord.GetStageScore(3), 0);
        Assert.True(leaves.Open(0) && leaves.Open(11) && !leaves.C.ButtonRestart.gameObject.activeSelf);
    }

    [Fact]
    public void HouseHuntTurnsNoLeafWhileOneTurnsNorTheSameLeafTwice()
    {
        Leaves leaves = OpenHouseHunt();
        Click(leaves.C.ButtonSkip);
        Transform first = leaves.C.ButtonLeaves[0].transform, second = leaves.C.ButtonLeaves[1].transform;
        Click(leaves.C.ButtonLeaves[0]);
        Click(leaves.C.ButtonLeaves[1]);
        Engine.Run(0.1f);
        Assert.True(first.localScale.y < 1f && second.localScale.y == 1f);

        Engine.Run(2.5f);
        Click(leaves.C.ButtonLeaves[0]);
        Click(leaves.C.ButtonLeaves[1]);
        Engine.Run(0.1f);
        Assert.True(first.localScale.y == 1f && second.localScale.y < 1f);
    }

    // ---------------------------------------------------------------- Fish Swish

    // The fish swimming under water, counted as a child counts them.
    static int FishShown() =>
        ((UIFishSwish_UnderWater)Object.FindObjectOfType(typeof(UIFishSwish_UnderWater))).FishAll.GetComponentsInChildren<UIFishSwish_FishController>().Length;

    static string Label(UIButton b) => b.GetComponentInChildren<UILabel>().text;

    static UIButton Answer(UIFishSwishComponent c, bool right) => c.ButtonAnswers.First(b => (Label(b) == FishShown().ToString()) == right);

    static UIFishSwishComponent OpenFishSwish() => Open<UIFishSwish>(12).GetComponent<UIFishSwishComponent>();

    // The voices and sounds started (each time one starts) until done.
    static List<string> HeardUntil(System.Func<bool> done, float seconds)
    {
        var heard = new List<string>();
        System.Action<AudioSource> started = source => heard.Add(source.name);
        AudioSource.Started += started;
        try { Until(done, seconds); }
        finally { AudioSource.Started -= started; }
        return heard;
    }

    [Fact]
    public void FishSwishCountsTheFishOnFiveRoundsAndScoresTheFirstTryAnswers()
    {
        UIFishSwishComponent c = OpenFishSwish();
        Assert.True(c.Ground.activeSelf);
        // Quack walks in, says hi and dives (the walk's triggers), and the intro fish swim by once.
        List<string> heard = HeardUntil(() => Playing("game_howmany"), 12f);
        Assert.Equal(new[] { "sfx_splash_quicker", "intro_hiquack", "sfx_splash_quick" }, heard.Where(h => h.StartsWith("sfx_splash") || h == "intro_hiquack"));
        Assert.Single(heard, "intro_tellquack");
        Assert.Equal(new[] { "1", "2", "3" }, c.ButtonAnswers.Select(Label));

        // A wrong count: "that wasn't right", and the fish swim back to be counted again.
        Click(Answer(c, false));
        Assert.True((Playing("fail_wasntright") || Playing("fail_tryagain")) && c.ButtonRestart.gameObject.activeSelf);
        Until(() => Playing("game_howmany"), 2f);
        Click(Answer(c, true));
        Assert.True(Playing("success_a"));

        // Each round starts one higher; right on the first try, Quack rides the balloons and Peep
        // and Chirp watch the fish jump. Each voice of a round's start is heard once.
        for (int round = 2; round <= 5; round++)
        {
            heard = HeardUntil(() => Playing("game_howmany"), 20f);
            Assert.Single(heard, "letsplayagain");
            Assert.Single(heard, "intro_tellquack");
            Assert.Equal(round.ToString(), Label(c.ButtonAnswers[0]));
            Click(Answer(c, true));
            Until(() => c.GAFMCPeep_Chirp.gameObject.activeInHierarchy, 10f);
            Assert.True(c.Ground.activeSelf && c.FishJumpGroup.activeSelf);
            Engine.Run(0.6f);
            Assert.Contains(c.FishJumpGroup.GetComponentsInChildren<GAF.Core.GAFMovieClip>(), j => j.sequenceIndexToName(j.getCurrentSequenceIndex()) != "hide");
        }
        Until(() => UIFinish.Visible, 10f);
        Assert.Equal(4, GameData.GameRecord.GetStageScore(12, false));

        // Play again from the finish screen: round one with new fish.
        Click(UIFinish.Get.GetComponent<UIFinishComponent>().ButtonRestart);
        Until(() => Playing("game_howmany") && !UIFinish.Visible, 10f);
        Assert.Equal("1", Label(c.ButtonAnswers[0]));
    }

    // Back as the screen opens, while its under-water prefabs still load: the games list shows.
    [Fact]
    public void FishSwishBackAsItOpensGoesToTheGamesList()
    {
        Singleton<ResourceMgr>.Get.LoadUI("UIFishSwish", () =>
        {
            GameData.LastScene = new TLastScene(true) { StageID = 12, IsVideo = false };
            UIFishSwish.Visible = true;
        });
        Until(() => UIFishSwish.Visible, 1f);
        Click(UIFishSwish.Get.GetComponent<UIFishSwishComponent>().ButtonBack);
        Assert.True(UIGames.Visible && !UIFishSwish.Visible);
    }

    // Restart while the background slides for Quack's balloon ride (4.5 s after the answer), or
    // while the balloons rise (6.5 s): the old round's ride must not end the new first round.
    [Theory]
    [InlineData(4.5f)]
    [InlineData(6.5f)]
    public void FishSwishRestartDuringTheBalloonRideStartsOverAtRoundOne(float pressedAfter)
    {
        UIFishSwishComponent c = OpenFishSwish();
        Until(() => Playing("game_howmany"), 12f);
        Click(Answer(c, false));
        Until(() => Playing("game_howmany"), 2f);
        Click(Answer(c, true));
        Until(() => Playing("game_howmany"), 20f);
        Click(Answer(c, true));

        Engine.Run(pressedAfter);
        Click(c.ButtonRestart);
        Until(() => Playing("game_howmany"), 10f);
        Engine.Run(5f);
        Assert.True(!c.Ground.activeSelf && Label(c.ButtonAnswers[0]) == "1");
        Click(Answer(c, true));
        Assert.True(Playing("success_a"));
    }
}
