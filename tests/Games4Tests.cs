using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shadow Shapes (stage 9), Sounds Like Fun (stage 6) and Hum Along (stage 18), opened as UIGames
/// opens them and played through their own buttons, sliders and clip callbacks.
/// </summary>
public class Games4Tests : GameFixture
{
    // What UIGames does for a stage: remember it as the last scene, load the screen, show it.
    static void Open(int stageId, string screen, System.Action show)
    {
        GameData.LastScene = new TLastScene(true) { StageID = stageId, IsVideo = false };
        GameData.PlayingSecond = 0;
        Singleton<ResourceMgr>.Get.LoadUI(screen, () => show());
        Engine.Tick();
        Engine.Tick();
    }

    static void Click(Component c) { c.gameObject.SendMessage("OnClick"); }

    // The clips AudioMgr plays now: its sources are children named after their clips.
    static List<string> Playing()
    {
        var list = new List<string>();
        foreach (AudioSource s in AudioMgr.Get.GetComponentsInChildren<AudioSource>(true))
            if (s.isPlaying) list.Add(s.gameObject.name);
        return list;
    }

    // ---- Shadow Shapes ----

    static UIShadowShapesComponent OpenShadowShapes()
    {
        FileMgr.Get.LoadFileResource();
        Open(9, "UIShadowShapes", () => UIShadowShapes.Visible = true);
        UIShadowShapesComponent c = UIShadowShapes.Get.GetComponent<UIShadowShapesComponent>();
        Click(c.ButtonSkip);   // intro
        Click(c.ButtonSkip);   // tutorial
        return c;
    }

    // The topic on screen, read from its outline sprite ("level<N>").
    static TShadowShapesLevelData Topic(UIShadowShapesComponent c)
    {
        return GameData.DShadowShapesLevelData[int.Parse(c.SpriteShape.spriteName.Substring(5).Replace("_hover", ""))];
    }

    static UISlider Slider(UIShadowShapesComponent c)
    {
        return c.SliderVertical.gameObject.activeSelf ? c.SliderVertical : c.SliderHorizontal;
    }

    // A drag of the slider to a step, released.
    static void Drag(UIShadowShapesComponent c, int step)
    {
        UICamera.Slide(Slider(c), step / 4f);
    }

    static void SelectObject(UIShadowShapesComponent c, string name)
    {
        Click(c.ButtonSelectItems.First(b => b.gameObject.activeSelf && b.GetComponentInChildren<UISprite>().spriteName == name + "_0"));
    }

    // The topic's answer: its first object, then the step (or light) CorrectIndex; then the
    // praise and the success scene play out.
    static void Solve(UIShadowShapesComponent c)
    {
        TShadowShapesLevelData topic = Topic(c);
        SelectObject(c, topic.ObjectName[0]);
        if (!c.Mask.activeSelf)
        {
            if (topic.kind == "3lights") Click(c.ButtonLights[topic.CorrectIndex]);
            else Drag(c, topic.CorrectIndex);
        }
        Assert.True(c.Mask.activeSelf);
        Engine.Run(2.2f);
    }

    [Fact]
    public void ShadowShapesPlaysFiveTopicsFromTheTableToTheFinishScreen()
    {
        GameData.GameRecord = new TGameRecord();
        UIShadowShapesComponent c = OpenShadowShapes();

        // Topic 1 is level 1: the bunny from above, right at step 2.
        Assert.True(c.GameGroup.activeSelf);
        Assert.Equal("level1", c.SpriteShape.spriteName);
        Drag(c, 1);
        Assert.Equal("level1", c.SpriteShape.spriteName);
        Assert.Contains(Playing(), n => n.StartsWith("wrong_"));
        Assert.Equal("bunny1", c.MeshShadow.mesh.name);

        Drag(c, 2);
        Assert.Equal("level1_hover", c.SpriteShape.spriteName);
        Assert.Equal("Chirp_Game_Correct", c.AnimatorGameChirp.CurrentState);
        Assert.Contains("correct_2", Playing());
        Engine.Run(1.1f);
        Assert.True(c.SuccessGroup.activeSelf);
        Assert.Equal("bunny_0", c.SpriteSuccessItem.spriteName);
        Engine.Run(1.1f);

        // Topics 2 to 5: one level from each of the table's ranges, the last with three lights.
        var levels = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            Assert.False(UIFinish.Visible);
            levels.Add(Topic(c).Level);
            Solve(c);
        }
        Assert.InRange(levels[0], 2, 6);
        Assert.InRange(levels[1], 7, 13);
        Assert.InRange(levels[2], 14, 19);
        Assert.InRange(levels[3], 20, 25);

        Assert.True(UIFinish.Visible);
        UIFinishComponent finish = UIFinish.Get.GetComponent<UIFinishComponent>();
        Assert.Equal(string.Format(TextConst.S(3302), Mathf.RoundToInt(GameData.PlayingSecond)), finish.LabelTop.text);
        Assert.InRange(GameData.PlayingSecond, 8f, 20f);

        Click(finish.ButtonRestart);
        Assert.False(UIFinish.Visible);
        Assert.True(c.GameGroup.activeSelf);
        Assert.Equal("level1", c.SpriteShape.spriteName);
    }

    [Fact]
    public void ShadowShapesCountsMissesAndNeedsTheRightObjectAtTheRightStep()
    {
        UIShadowShapesComponent c = OpenShadowShapes();
        Solve(c);
        Solve(c);
        Engine.Run(1.1f);   // the instruction voice of the new topic

        // Topic 3 shows two or three objects from above; another object at the answer's step misses.
        TShadowShapesLevelData topic = Topic(c);
        string other = topic.ObjectName[1];
        SelectObject(c, other);
        Assert.Contains(Playing(), n => n.StartsWith("wrong_"));   // the first miss speaks
        Engine.Run(1.1f);

        Drag(c, topic.CorrectIndex);
        Assert.Equal("level" + topic.Level, c.SpriteShape.spriteName);
        Assert.False(c.Mask.activeSelf);
        Assert.DoesNotContain(Playing(), n => n.StartsWith("wrong_"));   // the second is silent
        Engine.Run(1.1f);

        SelectObject(c, other);
        Assert.Contains("wrong_object", Playing());   // the third names the object

        SelectObject(c, topic.ObjectName[0]);
        Assert.Equal("level" + topic.Level + "_hover", c.SpriteShape.spriteName);
        Assert.True(c.Mask.activeSelf);

        // Restart while the success scene shows starts over at topic 1, and stays there.
        Engine.Run(1.1f);
        Assert.True(c.SuccessGroup.activeSelf);
        Click(c.ButtonRestart);
        Engine.Run(2.2f);
        Assert.Equal("level1", c.SpriteShape.spriteName);
    }

    // ---- Sounds Like Fun ----

    static UISoundsLikeFunComponent OpenSoundsLikeFun()
    {
        FileMgr.Get.LoadFileResource();
        UIGames.Visible = true;
        Engine.Tick();
        Open(6, "UISoundsLikeFun", () => { UISoundsLikeFun.Visible = true; UIGames.Visible = false; });
        return UISoundsLikeFun.Get.GetComponent<UISoundsLikeFunComponent>();
    }

    static string Sequence(GAF.Core.GAFMovieClip clip)
    {
        return clip.sequenceIndexToName(clip.getCurrentSequenceIndex());
    }

    [Fact]
    public void SoundsLikeFunAnswersTapsAfterTheIntroAndGivesTheMusicBackToTheGamesList()
    {
        UISoundsLikeFunComponent c = OpenSoundsLikeFun();
        Assert.DoesNotContain("Games", Playing());
        Assert.Contains("intro1", Playing());

        Click(c.ButtonQuack);   // during the intro: ignored
        Assert.Equal("Default", Sequence(c.MCQuack));

        Click(c.ButtonSkip);
        Assert.False(c.ButtonSkip.gameObject.activeSelf);
        Click(c.ButtonQuack);
        Assert.Equal("on", Sequence(c.MCQuack));
        Assert.Contains("quack", Playing());
        Engine.Run(1.1f);   // "on" ends: back to Default
        Assert.Equal("Default", Sequence(c.MCQuack));

        Click(c.ButtonNewton);   // Newton_on's hit event sounds him; the next tap stops him and puts him to sleep
        Engine.Run(0.6f);
        Assert.Contains("newton", Playing());
        Click(c.ButtonNewton);
        Assert.DoesNotContain("newton", Playing());
        Engine.Run(0.6f);
        Assert.DoesNotContain("newton", Playing());

        Click(c.ButtonBunny);
        Engine.Run(1.1f);
        Assert.Equal("loop", Sequence(c.MCBunny));
        Assert.Contains("bunny", Playing());
        Click(c.ButtonBunny);
        Assert.Equal("end", Sequence(c.MCBunny));
        Engine.Run(1.1f);
        Assert.Equal("Default", Sequence(c.MCBunny));
        Assert.DoesNotContain("bunny", Playing());

        Click(c.ButtonBack);
        Assert.False(UISoundsLikeFun.Visible);
        Assert.True(UIGames.Visible);
        Assert.Contains("Games", Playing());
    }

    [Fact]
    public void SoundsLikeFunIntroChainsThreeVoicesBeforeTapsCountAndTheBirdSwapsItsHitBox()
    {
        UISoundsLikeFunComponent c = OpenSoundsLikeFun();
        Engine.Run(1.05f);
        Assert.Contains("intro2", Playing());
        Engine.Run(1f);
        Assert.Contains("intro3", Playing());
        Click(c.ButtonHummingBird);
        Assert.Equal("Default", Sequence(c.MCHummingBird));

        Engine.Run(1f);
        Assert.False(c.ButtonSkip.gameObject.activeSelf);
        Click(c.ButtonHummingBird);
        Assert.Equal("on", Sequence(c.MCHummingBird));
        Assert.Equal(new Vector3(135, 128), c.BoxColliderHummingBird.size);
        Click(c.ButtonHummingBird);
        Assert.Equal("return", Sequence(c.MCHummingBird));
        Assert.Equal(new Vector3(167f, 46f), c.BoxColliderHummingBird.size);
        Assert.DoesNotContain("hummingbird", Playing());
        Engine.Run(1.1f);
        Assert.Equal("Default", Sequence(c.MCHummingBird));
    }

    // ---- Hum Along ----

    static UIHumAlongComponent OpenHumAlong()
    {
        FileMgr.Get.LoadFileResource();
        Open(18, "UIHumAlong", () => UIHumAlong.Visible = true);
        return UIHumAlong.Get.GetComponent<UIHumAlongComponent>();
    }

    static int Stalks(UIHumAlongComponent c) { return c.FlowerFields.Count(f => f.Stalk.gameObject.activeSelf); }

    // The round's kind (1-3), from the low flowers' animator (FlowerAnimator 6-8).
    static int Kind(UIHumAlongComponent c) { return int.Parse(c.FlowerFields[0].Low.AniFlower.runtimeAnimatorController.name.Substring(6)) - 5; }

    [Fact]
    public void HumAlongTutorialThenTheBirdPlaysTheChosenFlowersAndSkipStartsALongerRound()
    {
        UIHumAlongComponent c = OpenHumAlong();
        Assert.Equal(3, Stalks(c));
        Assert.Contains("intro_musiceverywhere", Playing());
        UICamera.Tap(c.FlowerFields[0].Low.gameObject);   // no taps yet: the flowers' colliders are off
        Engine.Run(8f);
        Assert.True(c.TutorialHand.activeSelf);
        Engine.Run(5f);
        Assert.False(c.TutorialHand.activeSelf);
        Assert.True(c.FlowerFields[0].Low.GetComponent<BoxCollider>().enabled);

        // Stalk 0 low, stalk 2 high; stalk 1 keeps a rest. A step takes 0.3 s + the speed slider.
        c.SliderSpeed.value = 0.8f;
        int kind = Kind(c);
        Click(c.FlowerFields[0].Low);
        Click(c.FlowerFields[2].High);
        Engine.Run(1.15f);
        Assert.Equal(new[] { new[] { "note_c", "note_d", "note_e" }[kind - 1] }, Playing());
        Assert.Equal(new Vector3(0, 110), c.TransformHummingBird.localPosition);
        Engine.Run(1.15f);
        Assert.Equal(new[] { "note_space" }, Playing());
        Engine.Run(1.15f);
        Assert.Matches("^note_.*_high$", Assert.Single(Playing()));
        Assert.Equal(new Vector3(200, 110), c.TransformHummingBird.localPosition);

        Click(c.ButtonSkip);
        Assert.Equal(4, Stalks(c));
        Assert.False(c.FlowerFields[0].Low.ToggleFlower.value);
        Engine.Run(1.1f);
        Assert.DoesNotContain(Playing(), n => n.StartsWith("note_"));
    }

    [Fact]
    public void HumAlongDropsAnUnchosenFlowerAndStopsAddingStalksAtEight()
    {
        UIHumAlongComponent c = OpenHumAlong();
        Engine.Run(13f);
        c.SliderSpeed.value = 0.8f;
        int kind = Kind(c);

        Click(c.FlowerFields[1].Med);
        Click(c.FlowerFields[1].Med);   // tapped again: off, a rest again
        Click(c.FlowerFields[0].Med);
        Engine.Run(1.15f);
        Assert.Equal(new[] { new[] { "note_f", "note_g", "note_a" }[kind - 1] }, Playing());
        Engine.Run(1.15f);
        Assert.Equal(new[] { "note_space" }, Playing());
        Assert.Equal(new Vector3(0, 110), c.TransformHummingBird.localPosition);

        for (int i = 0; i < 7; i++) Click(c.ButtonSkip);
        Assert.Equal(8, Stalks(c));
        Click(c.FlowerFields[7].Low);
        Engine.Run(10f);
        Assert.Equal(new Vector3(700, 110), c.TransformHummingBird.localPosition);

        // The back key, in LobbyStart's order, leaves for the games list.
        new GameObject("LobbyStart").AddComponent<LobbyStart>();
        Engine.Tick();
        UIStart.Visible = false;
        Engine.PressKey(KeyCode.Escape);
        Engine.Tick();
        Assert.True(UIGames.Visible && !UIHumAlong.Visible && !UIMessage.Visible);
    }
}
