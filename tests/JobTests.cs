/*
 * Drives the example's scene with typed lines through Host.Run, then checks the printed output,
 * component state and script fields that each job of the app leaves behind. xUnit makes a new
 * JobTests instance for each test, so every test gets its own console capture, a freshly built
 * scene and one opening frame in which Start methods have run. Count searches that capture, so its
 * numbers add up over the whole test, including the constructor's frame. The assembly attribute
 * stops parallel runs, because the console and the scripts' static fields are shared between
 * tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job the app offers, each on the example's scene, driven by the example's
/// typed lines. Pad, Effect and Counter keep static state, so the tests run one at a time and leave
/// every loop stopped.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Collects everything Engine.Say and Host print once the constructor points Console at it.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        Host.BuildScene();
        // This frame runs every Start, so tests begin with the ads initialised and Counter holding
        // its Text.
        Engine.Frame(Host.FrameLength);
    }

    private static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    private static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Matches anywhere in a line, so "interstitial shown" also counts longer lines that contain
    /// it.
    /// </summary>
    private int Count(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

    /// <summary>
    /// Echo and Flange share one mixer, so Flange's parameters are read here too; GetFloat fails
    /// the assert if the name was never set.
    /// </summary>
    private static float Mixer(string name)
    {
        Assert.True(Get<Echo>("Echo").masterMixer.GetFloat(name, out float value));
        return value;
    }

    // The count of shown interstitials after each of six runs of the lines.
    private int[] ShownAfterEach(params string[] lines) =>
        Enumerable.Range(0, 6).Select(_ => { Run(lines); return Count("interstitial shown"); }).ToArray();

    [Fact]
    public void OneShotPadPlaysFromTheStartOnEachTapAndShowsItsState()
    {
        var pad = Get<Pad>("Kick");
        var image = Get<Image>("Kick");
        // wait 0.3 is 15 frames; the second tap restarts from 0, giving two "plays from 0.00"
        // lines and a position of about 0.1 s.
        Run("tap Kick", "wait 0.3", "tap Kick", "wait 0.1");
        Assert.Equal(2, Count("Kick: plays from 0.00"));
        Assert.InRange(pad.playbackTime(), 0.09f, 0.11f);
        Assert.Equal((pad.DownColor, pad.DownSprite), (image.color, image.sprite));
        // 0.6 s have passed since the second tap, past the 0.5 s clip, so the clip has ended and
        // the image is back to its Up state.
        Run("wait 0.5");
        Assert.False(pad.isplaying());
        Assert.Equal((pad.UpColor, pad.UpSprite), (image.color, image.sprite));
    }

    [Fact]
    public void LoopPadStartsAtTheMasterTimeAndTheLastStopStopsTheMaster()
    {
        var master = Get<AudioSource>("PlaybackSource");
        Run("tap Drums");
        Assert.True(master.isPlaying);
        // The master runs muted while it plays.
        Assert.Equal(0f, master.volume);
        Assert.Equal(4f, Counter.period);
        Run("wait 1", "tap Synth");
        // Synth, started one second in, joins at the master's current position rather than at
        // zero.
        Assert.InRange(master.time, 0.99f, 1.01f);
        Assert.Equal(master.time, Get<Pad>("Synth").playbackTime());
        // Stopping Drums leaves Synth playing, which keeps the master running; the last loop
        // stopped halts the master and empties the counter.
        Run("tap Drums");
        Assert.True(master.isPlaying);
        Run("tap Synth");
        Assert.False(master.isPlaying);
        Assert.Equal("", Get<Text>("Counter").text);
    }

    [Fact]
    public void StartingALoopStopsOnlyTheOthersOfItsPositiveGroup()
    {
        Run("tap Drums", "tap Beat");
        Assert.False(Get<Pad>("Drums").isplaying());
        Assert.True(Get<Pad>("Beat").isplaying());
        // With group 0, Beat is in no positive group, so starting Synth (also group 0) leaves it
        // playing.
        Get<Pad>("Beat").GruoupNo = 0;
        Run("tap Synth");
        Assert.True(Get<Pad>("Beat").isplaying());
        Run("tap Beat", "tap Synth");
        Assert.False(Get<AudioSource>("PlaybackSource").isPlaying);
    }

    [Fact]
    public void InterstitialShowsOnTheSecondLastLoopStopThenEveryThirdOrFourth()
    {
        // Pad's private static ad counters carry over between tests, so they are set here through
        // reflection to a known start.
        typeof(Pad).GetField("reklam_index", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        typeof(Pad).GetField("reklam_count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 2);
        // Each run starts and stops both loops, which gives one last-loop stop per run, six in
        // all.
        var shown = ShownAfterEach("tap Drums", "tap Synth", "tap Drums", "tap Synth");
        Assert.Equal(new[] { 0, 1, 1, 1 }, shown[..4]);
        Assert.Equal(2, shown[5]);
        Assert.Equal(3, Count("interstitial loaded"));
    }

    [Fact]
    public void EscapeQuitsTheApp()
    {
        Run("wait 0.1");
        Assert.False(Application.HasQuit);
        // escape is held for exactly one frame, and that is enough for the app to quit.
        Run("key escape");
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void PadVolumeAndPositionServeTheSliderAndOtherScripts()
    {
        Run("call Kick setVolume 0.5");
        Assert.Equal(0.5f, Get<AudioSource>("Kick").volume);
        var pad = Get<Pad>("Synth");
        // Starting at 2 s and waiting 1 s gives 3.00, which Host prints because playbackTime
        // returns a value.
        pad.music_play(2f);
        Run("wait 1", "call Synth playbackTime");
        Assert.True(pad.isplaying());
        Assert.Equal(1, Count("Synth: playbackTime = 3.00"));
        pad.music_stop();
        Assert.False(pad.isplaying());
    }

    [Fact]
    public void HeldDelayRestartsTheMasterAndThePlayingPadsAtItsTime()
    {
        var master = Get<AudioSource>("PlaybackSource");
        var button = Get<Effect>("fx_1_4_delay");
        Run("tap Drums", "wait 1", "press fx_1_4_delay", "wait 0.9");
        Assert.Equal(3, Count("PlaybackSource: plays from 0.00"));
        Assert.Equal(3, Count("Drums: plays from 0.00"));
        Assert.Equal(master.time, Get<Pad>("Drums").playbackTime());
        Assert.Equal(button.DownColor, Get<Image>("fx_1_4_delay").color);
        // After release, tapping Drums stops the loop, and no further "plays from" line is added
        // for the master.
        Run("release fx_1_4_delay", "wait 1", "tap Drums");
        Assert.Equal(3, Count("PlaybackSource: plays from"));
        Assert.Equal(button.UpColor, Get<Image>("fx_1_4_delay").color);
    }

    [Theory]
    [InlineData("fx_1_2_delay", 4)]
    [InlineData("fx_1_4_delay", 8)]
    [InlineData("fx_1_8_delay", 16)]
    [InlineData("fx_1_16_delay", 32)]
    [InlineData("fx_1_24_delay", 48)]
    [InlineData("fx_1_32_delay", 64)]
    [InlineData("fx_delay", 0)]
    public void EachDelayButtonRepeatsTheClipLengthOverItsDivider(string button, int divider)
    {
        var master = Get<AudioSource>("PlaybackSource");
        float longest = 0;
        // 100 frames of 0.02 s keep the button held for 2 s; the master's peak time sits within a
        // frame of 4 s divided by the divider, e.g. 0.5 s for fx_1_8_delay, while fx_delay lets it
        // run to about 2 s.
        Run("tap Drums", "press " + button);
        for (int frame = 0; frame < 100; frame++)
        {
            Run("wait 0.02");
            longest = Math.Max(longest, master.time);
        }
        Run("release " + button, "tap Drums");
        if (divider == 0) Assert.InRange(longest, 1.99f, 2.01f);
        else Assert.InRange(longest, 4f / divider - 0.021f, 4f / divider);
    }

    [Fact]
    public void EchoToggleSetsDecayAndWetMix()
    {
        var echo = Get<Echo>("Echo");
        Run("tap Echo");
        // The first tap sets decay 0.1 and wet mix 1 with the Down colour; the second tap sets
        // both back to 0 with the Up colour.
        Assert.Equal((0.1f, 1f, echo.DownColor), (Mixer("EchoDecay"), Mixer("EchoWetmix"), Get<Image>("Echo").color));
        Run("tap Echo");
        Assert.Equal((0f, 0f, echo.UpColor), (Mixer("EchoDecay"), Mixer("EchoWetmix"), Get<Image>("Echo").color));
    }

    [Fact]
    public void FlangeToggleSetsWetMix()
    {
        var flange = Get<Flange>("Flange");
        Run("tap Flange");
        Assert.Equal((0.5f, flange.DownColor), (Mixer("FlangeWetmix"), Get<Image>("Flange").color));
        Run("tap Flange");
        Assert.Equal((0f, flange.UpColor), (Mixer("FlangeWetmix"), Get<Image>("Flange").color));
    }

    [Fact]
    public void AdsLoadOnStartAndShowOnlyALoadedInterstitial()
    {
        Assert.Equal(1, Count("AdMob: initialised"));
        Assert.Equal(1, Count("AdMob: banner at Bottom loaded"));
        // The second show prints nothing because no loaded interstitial is left; a new request
        // makes one more show possible.
        Run("call AdsPanel ShowInterstitial", "call AdsPanel ShowInterstitial");
        Assert.Equal(1, Count("interstitial shown"));
        Run("call AdsPanel RequestInterstitial", "call AdsPanel ShowInterstitial");
        Assert.Equal(2, Count("interstitial shown"));
    }

    [Fact]
    public void SlidingListSetsListSlideAndShowsAnAdOnTheSecondCloseThenEveryThirdOrFourth()
    {
        var animator = Get<Animator>("List");
        Run("call List open_list");
        Assert.True(animator.GetBool("ListSlide"));
        Run("call List toggle_list");
        Assert.False(animator.GetBool("ListSlide"));
        Run("call List toggle_list", "call List close_list");
        Assert.False(animator.GetBool("ListSlide"));
        // The close_list above already counts as the first close, so the first run here is the
        // second close and shows an ad.
        var shown = ShownAfterEach("call List close_list");
        Assert.Equal(new[] { 1, 1, 1 }, shown[..3]);
        Assert.Equal(2, shown[4]);
    }

    [Fact]
    public void TextAndImageTogglesHideFirstThenShow()
    {
        var labels = Get<TextEnable>("Labels");
        // The texts start enabled, so the first call hides them and leaves the images alone.
        Run("call Labels enableText");
        Assert.All(labels.text, text => Assert.False(text.enabled));
        Assert.All(labels.img, image => Assert.True(image.enabled));
        Run("call Labels enableText", "call Labels enableimg");
        Assert.All(labels.text, text => Assert.True(text.enabled));
        Assert.All(labels.img, image => Assert.False(image.enabled));
    }

    [Fact]
    public void CounterShowsThePassOfTheLoopAndEmptiesOnStop()
    {
        var text = Get<Text>("Counter");
        // Counter prints (int)((Time.time - start) / 4) + 1: after 0.02 s it shows 1, and after
        // 4.02 s 1.005 truncates to 1, giving 2.
        Run("tap Drums", "wait 0.02");
        Assert.Equal("1", text.text);
        Run("wait 4");
        Assert.Equal("2", text.text);
        Run("wait 4");
        Assert.Equal("3", text.text);
        Run("tap Drums");
        Assert.Equal("", text.text);
    }

    [Fact]
    public void TheStartSaysSoForAnUnknownObjectMethodOrCommand()
    {
        Run("tap Nobody", "call Kick nothing", "dance");
        // Each of the three bad lines prints exactly one message.
        Assert.Equal(3, Count("no object named Nobody") + Count("no method nothing on Kick") + Count("unknown command dance"));
    }
}
