/*
 * xUnit tests that drive the AphroditePiano app through Host and check its controls, its singleton
 * models and what it writes to the console. Each test starts the app on a new temp folder that
 * holds a Music/Music.xml song list, then pumps the dispatcher with RunUntil until a condition
 * holds. A played sound shows up as a "play <url> volume <v>" line on the captured output, and an
 * unhandled error shows up as a script line on the captured error stream.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AphroditePiano;
using AphroditePiano.Controls;
using AphroditePiano.Model;
using Xunit;

// The app and its models are singletons: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PianoTests
{
    /// <summary>
    /// In this list "&amp;amp;" becomes "&amp;", which joins keys into a chord, "|" marks a pause,
    /// and commas separate the steps. The second song ends in a newline, which stays in its PassKey
    /// (see the check on the second song's fields).
    /// </summary>
    private const string Songs = "<musiclist><music title=\"One\" level=\"1\">Q&amp;W,|,E,</music>"
        + "<music title=\"Two\" level=\"2\">A, S&amp;D,|,F,\n</music></musiclist>";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets empty writers, and the
    /// constructor redirects Console to them.
    /// </summary>
    private readonly StringWriter output = new(), errors = new();
    private Uri page;

    public PianoTests()
    {
        Console.SetOut(output);
        Console.SetError(errors);
    }

    // Starts the app as the host does, on a page folder of the test's own, until the list is read.
    private MainPage Start(string musicXml)
    {
        // The trailing "/" makes the page Uri a folder, so the test can write its expected sound
        // paths as page + "Sounds/A.mp3".
        var folder = Directory.CreateTempSubdirectory().FullName + "/";
        Directory.CreateDirectory(folder + "Music");
        File.WriteAllText(folder + "Music/Music.xml", musicXml);
        Host.Start(new App(), page = new Uri(folder));
        var main = (MainPage)Application.Current.RootVisual;
        // The wait also ends as soon as anything reaches the error stream, so a list that fails to
        // load does not hold the test for the full 10 s.
        RunUntil(() => main.xDataGrid.ItemsSource != null || errors.ToString() != "");
        return main;
    }

    // Runs the dispatcher until done, or for 10 s at most; the tests bound times from below only.
    private static void RunUntil(Func<bool> done)
    {
        // done is checked before each 10 ms slice, so a condition that already holds runs the
        // dispatcher not at all.
        for (var end = DateTime.UtcNow.AddSeconds(10); !done() && DateTime.UtcNow < end;)
            Host.Run(TimeSpan.FromMilliseconds(10));
    }

    [Fact]
    public void StartShowsMainPageWithTheSongListOfThePage()
    {
        var main = Start(Songs);
        Assert.Same(main, Application.Current.RootVisual);
        Assert.Equal(["One", "Two"], AphroditePianoModel.Instance.musicList.Select(m => m.Title));
    }

    [Fact]
    public void UnhandledErrorIsHandledAndReportedToThePage()
    {
        // A song with no level attribute makes the load fail with a null reference. The error
        // comes back as one JavaScript throw statement, with the stack trace's newlines escaped as
        // "\n" so the script stays on a single line.
        Start("<musiclist><music title=\"No level\">A,</music></musiclist>");
        var script = errors.ToString().TrimEnd();
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application Object reference not set", script);
        Assert.EndsWith("\");", script);
        Assert.Contains("\\n   at AphroditePiano.MainPage.clientData_DownloadStringCompleted", script);
        Assert.DoesNotContain("\n", script);
    }

    [Fact]
    public void SongListFillsTheGridAndShowsTheFirstSong()
    {
        var main = Start(Songs);
        var list = AphroditePianoModel.Instance.musicList;
        Assert.Same(list, main.xDataGrid.ItemsSource);
        // Level is read from the attribute as a number, while PassKey keeps the raw text,
        // including the unescaped "&" and the final newline.
        Assert.Equal(("Two", "A, S&D,|,F,\n", 2), (list[1].Title, list[1].PassKey, list[1].Level));
        Assert.Equal("One", main.txtMusicTitle.Text);
        // Worked example: the first song's keys "Q&W,|,E," are shown as the lyric "QW \n E ". The
        // chord is written as one word and the "|" becomes a line break.
        Assert.Equal("QW \n E ", main.txtLyric.Text);
        Assert.Same(list[0], main.xIndication.musicVO);
    }

    [Fact]
    public void ChoosingASongShowsItAndResetsTheHints()
    {
        var main = Start(Songs);
        var list = AphroditePianoModel.Instance.musicList;
        // The strip is started first, so the selection change below must actually reset it: the
        // state goes back to Stop, the button reappears and the gap timer stops.
        Host.Click(main.xIndication.BtnStart);
        main.xDataGrid.SelectedItem = list[1];
        Assert.Equal("Two", main.txtMusicTitle.Text);
        Assert.Equal("A SD \n F ", main.txtLyric.Text);
        Assert.Same(list[1], main.xIndication.musicVO);
        Assert.Equal("Stop", main.xIndication.VisualStateGroup.CurrentState.Name);
        Assert.Equal(Visibility.Visible, main.xIndication.BtnStart.Visibility);
        Assert.False(main.xIndication.gapTimer.IsEnabled);
    }

    [Fact]
    public void KeysLightTheirPianoKeyAndPlayTheirSound()
    {
        var main = Start(Songs);
        // The keyboard's content is a StackPanel of rows, each row a StackPanel of PianoKeys. The
        // test picks the one key whose KeyStr is "A".
        var keyBoard = (StackPanel)main.LayoutRoot.Children.OfType<KeyBoard>().Single().Content;
        var key = keyBoard.Children.Cast<StackPanel>().SelectMany(row => row.Children).Cast<PianoKey>().Single(k => k.KeyStr == "A");
        Assert.Equal("A", key.BtnK.Content);
        Host.KeyDown(Key.A);
        Assert.True(SLKeyBoardModel.Instance.IsADown);
        Assert.Equal(1, key.rectangle.Opacity);
        // With the volume slider untouched, sounds play at volume 0.5.
        Assert.Contains("play " + page + "Sounds/A.mp3 volume 0.5\n", output.ToString());
        var played = output.ToString();
        Host.KeyUp(Key.A);
        Assert.False(SLKeyBoardModel.Instance.IsADown);
        Assert.Equal(0, key.rectangle.Opacity);
        // Releasing the key only dims it; no second sound is played.
        Assert.Equal(played, output.ToString());
    }

    [Fact]
    public void VolumeSliderSetsTheVolumeOfTheNextSound()
    {
        var main = Start(Songs);
        main.SoundVolumeSlider.Value = 0.2;
        Host.KeyDown(Key.S);
        Host.KeyUp(Key.S);
        Assert.Contains("play " + page + "Sounds/S.mp3 volume 0.2\n", output.ToString());
    }

    [Fact]
    public void BtnKeyShowsItsKeyAndSwitchesState()
    {
        var key = new BtnKey { KeyStr = "Q" };
        Assert.Equal("Q", key.BtnK.Content);
        key.KeyStates = true;
        Assert.Equal(("Down", 1.0), (key.CommonStates.CurrentState.Name, key.rectangle.Opacity));
        key.KeyStates = false;
        Assert.Equal(("Normal", 0.0), (key.CommonStates.CurrentState.Name, key.rectangle.Opacity));
    }

    [Fact]
    public void StartShowsSlidingKeyHintsWithPauses()
    {
        // A strip with no song does nothing on Start: the button stays visible and no timer runs.
        var empty = new Indication();
        Host.Click(empty.BtnStart);
        Assert.Equal(Visibility.Visible, empty.BtnStart.Visibility);
        Assert.False(empty.gapTimer.IsEnabled);

        var main = Start(Songs);
        var strip = main.xIndication;
        main.PlaySpeedSlider.Value = 0.3;
        Host.Click(strip.BtnStart);
        Assert.Equal(Visibility.Collapsed, strip.BtnStart.Visibility);
        var prompts = () => strip.xGrid.Children.Cast<IndicationKey>().Select(k => k.xTxt.Text);
        RunUntil(() => prompts().Any());
        var shown = DateTime.UtcNow;
        var first = (IndicationKey)strip.xGrid.Children[0];
        Assert.Equal(["QW"], prompts());
        RunUntil(() => prompts().Count() == 2);
        // The "|" step costs one gap and a pause of two more gaps, so with the slider at 0.3 the
        // next hint comes no earlier than 0.3 s after the first.
        Assert.True(DateTime.UtcNow - shown >= TimeSpan.FromSeconds(0.3), "the gap of '|', then a pause of two gaps");
        Assert.Equal(["QW", "E"], prompts());
        // By now the first hint is partway along its slide from 0 toward -450.
        Assert.InRange(((TranslateTransform)first.RenderTransform).X, -449, -1);
        RunUntil(() => prompts().Count() == 1);
        Assert.True(DateTime.UtcNow - shown >= TimeSpan.FromSeconds(2.1));
        Assert.Equal(["E"], prompts());
        // After its tween ends, the first hint sits at X -450 with opacity 0 and has been removed
        // from the grid.
        Assert.Equal((-450.0, 0.0), (((TranslateTransform)first.RenderTransform).X, first.Opacity));
        Assert.False(strip.gapTimer.IsEnabled || strip.paragraphTimer.IsEnabled);
        Assert.Equal(Visibility.Visible, strip.BtnStart.Visibility);
    }

    [Fact]
    public void SpeedSliderSetsThePaceOfHintsAndAutoplay()
    {
        var main = Start(Songs);
        // At speed 0.1 both the hint strip and autoplay use a 0.3 s gap and a 0.6 s pause, the
        // pause being two gaps. The comparisons below are made to six decimal places.
        main.PlaySpeedSlider.Value = 0.1;
        var auto = main.LayoutRoot.Children.OfType<AutoPlayManager>().Single();
        foreach (var (gap, pause) in new[] { (main.xIndication.gapTimer, main.xIndication.paragraphTimer), (auto.gapTimer, auto.paragraphTimer) })
        {
            Assert.Equal(0.3, gap.Interval.TotalSeconds, 6);
            Assert.Equal(0.6, pause.Interval.TotalSeconds, 6);
        }
    }

    [Fact]
    public void AutoplayPlaysTheSelectedSongUntilStopped()
    {
        var main = Start(Songs);
        var keys = SLKeyBoardModel.Instance;
        var list = AphroditePianoModel.Instance.musicList;
        var auto = main.LayoutRoot.Children.OfType<AutoPlayManager>().Single();
        main.PlaySpeedSlider.Value = 0.3;
        Host.MouseUp(main.BtnPlay);
        // With no song selected, Play starts nothing, so no sound is written within 0.15 s.
        Host.Run(TimeSpan.FromSeconds(0.15));
        Assert.Equal("", output.ToString());

        main.xDataGrid.SelectedItem = list[0];
        Host.MouseUp(main.BtnPlay);
        RunUntil(() => keys.IsQDown);
        // Q and W are held down together because they form a chord.
        Assert.True(keys.IsWDown);
        RunUntil(() => !auto.gapTimer.IsEnabled && !auto.paragraphTimer.IsEnabled);
        Assert.False(keys.IsQDown || keys.IsWDown || keys.IsEDown);
        // Autoplay is done once both of its timers have stopped. By then every key has been
        // released, and each of Q, W and E has sounded, listed in the order each was first played.
        Assert.Equal("QWE", string.Concat(Regex.Matches(output.ToString(), @"Sounds/(\w)\.mp3").Select(m => m.Groups[1].Value).Distinct()));

        main.xDataGrid.SelectedItem = list[1];
        Host.MouseUp(main.BtnPlay);
        RunUntil(() => keys.IsADown);
        Host.MouseUp(main.BtnStop);
        // Stop releases the held key at once, and no sound follows during the next 0.8 s.
        Assert.False(keys.IsADown);
        var played = output.ToString();
        Host.Run(TimeSpan.FromSeconds(0.8));
        Assert.Equal(played, output.ToString());
    }
}
