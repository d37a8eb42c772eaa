/*
 * Checks CommandLine.Parse. Every startup switch sets its own flag, and the launch-source flags
 * follow the last parse. Switches that carry a value either read it or fall back to a default. One
 * CommandLine is reused across parses, so each parse is expected to clear what the previous one
 * set.
 */
using SmartAudio.Core;
using Xunit;

namespace SmartAudio.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void StartupSwitchesSetTheirFlags()
        {
            CommandLine line = new CommandLine();

            Assert.True(line.Parse(new[] { "/T", "/s", "/dne", "/einrina", "/demo", "/showbothwaves", "/hidemsg", "/js", "/cxutilsvc" }));

            Assert.True(line.ForceRunInNotificationAreaOnStartup);
            Assert.True(line.HideMainWindowOnStartup);
            Assert.True(line.ShouldAlwaysRun);
            Assert.True(line.ExitIfShouldNotRunInNotificationArea);
            Assert.True(line.IsDemoMode);
            Assert.True(line.ShowBothWavesDisplays);
            Assert.True(line.HideMessage);
            Assert.True(line.EnableJackSense);
            Assert.True(line.RestartedFromCxUtilSvc);
            // None of these switches names a launch source, so no shortcut launch is reported. An
            // empty argument list is handled differently and counts as a search launch further
            // down.
            Assert.False(line.ShortcutLaunch);
            // The arguments are expected to be joined back with single spaces, in the order they
            // were given.
            Assert.Equal("/T /s /dne /einrina /demo /showbothwaves /hidemsg /js /cxutilsvc", line.CommandLineArgumentsString);
        }

        [Fact]
        public void LaunchSourceIsTakenFromTheSwitchOrAnEmptyLine()
        {
            CommandLine line = new CommandLine();

            line.Parse(new[] { "/controlpanel" });
            // Each launch switch is expected to set its own source flag and ShortcutLaunch
            // together, and to leave the other sources false.
            Assert.True(line.ControlPanelLaunch && line.ShortcutLaunch && !line.SearchLaunch);

            line.Parse(new[] { "/startmenu" });
            Assert.True(line.StartMenuLaunch && line.ShortcutLaunch && !line.ControlPanelLaunch);

            // An empty array is expected to read as a search launch and to clear the
            // StartMenuLaunch left by the previous parse.
            line.Parse(new string[0]);
            Assert.True(line.SearchLaunch && line.ShortcutLaunch && !line.StartMenuLaunch);
        }

        [Fact]
        public void ValuedSwitchesAreReadAndBadValuesLeaveDefaults()
        {
            CommandLine line = new CommandLine();

            // "/lt" and "/testing" carry their value after a colon, while "/cp" takes its page
            // from the next argument.
            line.Parse(new[] { "/lt:12345", "/testing:language", "/cp", "MixerPage" });
            Assert.Equal(12345, line.LaunchTimeInTicks);
            Assert.Equal(CommandLine.TestingLanguage, line.TestingOptions);
            Assert.Equal("MixerPage", line.ShowPage);

            // Each value here is bad: ticks that are not a number, an unknown testing option, and
            // "/cp" as the last argument with no page after it. The assertions expect 0,
            // TestingNone and "" rather than the 12345, language option and MixerPage from the
            // parse before.
            line.Parse(new[] { "/lt:abc", "/testing:other", "/cp" });
            Assert.Equal(0, line.LaunchTimeInTicks);
            Assert.Equal(CommandLine.TestingNone, line.TestingOptions);
            Assert.Equal("", line.ShowPage);
        }
    }
}
