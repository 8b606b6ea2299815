/*
 * Smoke tests over the shipped data and libraries. They check that the text table is read in each
 * setting language, that the SRT subtitle parser finds cues by time, that SimpleJSON parses and
 * prints, and that SOLMEVIO's default interface carries Init and Login through SGUSDKCallback to
 * the game's first screen.
 */
using RENNOTIA;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class BuildTests : GameFixture
{
    [Fact]
    public void TextConstReadsTheShippedTableInTheSettingsLanguage()
    {
        // The tables are loaded first. Setting.Language is read at lookup time, so changing it
        // between the calls gives each language's text for the same id.
        FileMgr.Get.LoadFileResource();
        GameData.Setting.Language = ELanguage.EN;
        string en = 1020.S();
        GameData.Setting.Language = ELanguage.CN;
        string cn = 1020.S();
        GameData.Setting.Language = ELanguage.TW;
        string tw = TextConst.S(1020);

        Assert.True(TextConst.HasText(1020));
        Assert.NotEqual("", en);
        Assert.NotEqual(en, cn);
        Assert.NotEqual(cn, tw);
        // An id with no row in the table gives an empty string and does not throw.
        Assert.Equal("", 999999.S());
    }

    [Fact]
    public void SrtParserAnswersTheCueForATimeAndNullPastTheEnd()
    {
        var parser = new SRTParser("GameData/Subtitle/Video_CN_1");

        SubtitleBlock first = parser.GetForTime(1.5);
        Assert.NotNull(first);
        Assert.NotEqual("", first.Text);
        // Asking again for the same time gives back the same block object.
        Assert.Same(first, parser.GetForTime(1.5));
        Assert.Null(parser.GetForTime(36000));

        // After the past-the-end query, SearchNowIndex(0) moves the parser's position back, so the
        // first cue is found again.
        parser.SearchNowIndex(0);
        Assert.Same(first, parser.GetForTime(1.5));
    }

    [Fact]
    public void SimpleJsonParsesObjectsArraysAndNumbers()
    {
        JSONNode node = JSONNode.Parse("{\"code\":1,\"data\":{\"list\":[{\"tvId\":\"a\\\"b\"},{\"tvId\":\"c\"}]}}");

        Assert.Equal(1, node["code"].AsInt);
        Assert.Equal(2, node["data"]["list"].Count);
        Assert.Equal("a\"b", (string)node["data"]["list"][0]["tvId"]);
        Assert.True(node["missing"] == null);
        // Printing, parsing that text and printing again gives identical text, so the escaped
        // quote survives the round trip.
        Assert.Equal(node.ToString(), JSONNode.Parse(node.ToString()).ToString());
    }

    [Fact]
    public void SdkCallbackGetsInitAndLoginThroughTheDefaultInterface()
    {
        SGUSDKCallback.Get.SOLMEVIOInitialize();
        Assert.True(SGData.IsInit);
        Assert.Equal("qs", SOLMEVIO.GetChannelName());

        SOLMEVIO.Login();
        Engine.Tick();

        Assert.True(SGData.IsLogin);
        Assert.True(UIGameAndVideo.Visible);
    }
}
