using System;
using System.Collections.ObjectModel;
using SmartAudio.Localization;

namespace SmartAudio.Core
{
  #region Command Line Class
  
  /// <summary>
  /// Holds the launch options after Parse. Some options set properties here, while mute, noise
  /// reduction, voice mode, language and plug notices are sent on at once through the mediator or
  /// language manager.
  /// </summary>
  public class CommandLine
  {
    /// <summary>
    /// Default constructor that creates a CommandLine object and initializes it to default values.
    /// </summary>
    public CommandLine()
    {
      Initialize();
    }

    // Language testing constant
    public const UInt64 TestingNone = 0x0000000000000000;
    /// <summary>
    /// Bit flag, combined into TestingOptions with a bitwise OR, so further test kinds need
    /// distinct bits.
    /// </summary>
    public const UInt64 TestingLanguage = 0x0000000000000001;

    /// <summary>
    /// Specifies whether the application should forced to run in the Notification Area (system tray).
    /// </summary>
    public Boolean ForceRunInNotificationAreaOnStartup{ get; set; }
    
    /// <summary>
    /// Specifies whether the application should display its gear icon in the system tray all the time unconditionally.
    /// </summary>
    public Boolean ShouldAlwaysRun{ get; set; }

    /// <summary>
    /// Specifies whether the main application window (if displayed at startup) should be hidden when it starts.
    /// </summary>
    public Boolean HideMainWindowOnStartup { get; set; }

    /// <summary>
    /// Specifies whether the application should exit altogether if there is no reason for it to run in the Notification Area.
    /// </summary>
    public Boolean ExitIfShouldNotRunInNotificationArea { get; set; }

    /// <summary>
    /// Specifies whether the application should run in the Demo Mode---that is, re-display the principal
    /// demonstration tour of the application product.
    /// </summary>
    public Boolean IsDemoMode { get; set; }

    /// <summary>
    /// Specifies whether the application should test having the UI layout show both the Conference
    /// Waves and the Single Mic Waves, even though in fact only one or the other is functional
    /// on the system.  In this mode, both are shown, but only the correct, functional one will
    /// update or respond to the user (the one that does not match what the system can support
    /// will be static and non-updatable; the user won't be able to do anything with it).
    /// </summary>
    public Boolean ShowBothWavesDisplays { get; set; }

    /// <summary>
    /// Specifies whether the application should display a message indicating what event
    /// caused the application to start.
    /// </summary>
    public Boolean HideMessage { get; set; }

    /// <summary>
    /// Specifies whether the application launched because of the user double-clicking the
    /// shortcut within the Start Menu, and not from the centralized Control Panel page.
    /// </summary>
    public Boolean ShortcutLaunch { get; set; }

    /// <summary>
    /// Specifies whether the application launched because of the user double-clicking the
    /// gear icon page within the Control Panel, and not from the Start Menu shortcut.
    /// </summary>
    public Boolean ControlPanelLaunch { get; set; }

    /// <summary>
    /// The application launched because of the user double-clicking the shortcut within the Start Menu,
    /// and not the Control Panel page.
    /// </summary>
    public Boolean StartMenuLaunch { get; set; }

    /// <summary>
    /// Specifies whether the user double-clicked the SearchXP Start Menu shortcut to launch the application.
    /// </summary>
    public Boolean SearchLaunch { get; set; }

    /// <summary>
    /// Holds a value that represents the time in ticks (or a multiple thereof) that the application was launched.
    /// This is useful when a process is launching the application, and we want to know how long
    /// it took to get the application UI on the screen.
    /// </summary>
    public Int64 LaunchTimeInTicks { get; set; }

    /// <summary>
    /// Contains an array of the command line arguments.
    /// </summary>
    public String[] CommandLineArguments { get; set; }

    /// <summary>
    /// Contains the value of the specific initial page to display when the application launches.
    /// Or an empty string if no specific target page is to be displayed.
    /// </summary>
    public String ShowPage { get; set; }

    /// <summary>
    /// Contains a ReadOnlyCollection of strings representing the raw command-line arguments.
    /// </summary>
    public ReadOnlyCollection<String> CommandLineArgs { get; private set; }

    /// <summary>
    /// Specifies whether the application has been restarted from CxUtilSvc.
    /// </summary>
    public Boolean RestartedFromCxUtilSvc { get; set; }

    /// <summary>
    /// Is jacksense enabled?
    /// </summary>
    public Boolean EnableJackSense { get; set; }

    /// <summary>
    /// Holds a value specifying whether or not to call specific apps after the service restarts itself.
    /// </summary>
    public int CallApps { get; set; }

    /// <summary>
    /// Indicates which kind of testing the application should run in.  LanguageTest is to help ascertain the features of the images that are culture-specific.
    /// </summary>
    public UInt64 TestingOptions { get; set; }

    /// <summary>
    /// Initializes all command line settings.
    /// </summary>
    private void Initialize()
    {
      ForceRunInNotificationAreaOnStartup = false;
      ShouldAlwaysRun = false;
      HideMainWindowOnStartup = false;
      ExitIfShouldNotRunInNotificationArea = false;
      IsDemoMode = false;
      ShowBothWavesDisplays = false;
      HideMessage = false;
      ShortcutLaunch = false;
      ControlPanelLaunch = false;
      StartMenuLaunch = false;
      SearchLaunch = false;
      LaunchTimeInTicks = 0;
      // TestingOptions is reset to no bits here, so flags from an earlier Parse call never carry
      // over.
      TestingOptions = TestingNone;
      // An empty string means no target page; it is set only by the argument that follows /cp.
      ShowPage = "";
      RestartedFromCxUtilSvc = false;
      EnableJackSense = false;
      CallApps = 0;
    }

    /// <summary>
    /// Returns a string that contains the actual command-line arguments passed to the process that started this application.
    /// </summary>
    public string CommandLineArgumentsString
    {
      get
      {
        // Joins the stored arguments with single spaces, for example "/t", "/lt:5" gives "/t
        // /lt:5". This throws if CommandLineArguments has not been set, which happens only in
        // Parse.
        String argsString = "";

        int argNumber = 0;
        foreach (String argument in CommandLineArguments)
        {
          // The separator goes before every argument except the first, so there is no leading or
          // trailing space.
          if (argNumber > 0)
            argsString += @" ";

          argsString += argument;
          argNumber++;
        }

        return argsString;
      }
    }

    /// <summary>
    /// Parses all the command line parameters that have been defined and saves the results in appropriate CommandLine object members.
    /// </summary>
    /// <param name="commandLineArguments">An array of strings.</param>
    /// <returns>True when successful; otherwise, false.</returns>
    public bool Parse(String[] commandLineArguments)
    {
      // Initialize all default command-line settings for application.
      Initialize();

      // Log the actual given command line arguments.
      int argNumber = 0;
      // The array is kept as given, not copied, and the empty check at the end reads its Length.
      CommandLineArguments = commandLineArguments;

      // Set by /cp, so that the next argument is taken as the page name.
      Boolean bShowPage = false;

      foreach(String argument in commandLineArguments)
      {
        SmartAudioLog.Log("CommandLine::Parse()", Severity.INFORMATION, "Command line option #" + ++argNumber + ": '" + argument + "'");

        // Convert the command line argument to make it lower case to facilitate the subsequent string comparison operations (note the string comparisons don't remain case-sensitive this way).
        String argumentLowered = argument.ToLower();

        // Exact switches are compared with Equals, but /mute, /unmute, /obnr and /plugmsg match
        // anywhere in the argument through IndexOf. That makes the order of the branches matter:
        // an argument such as "/unmute:x" contains "/mute" and so is handled by the mute branch.
        if ((argumentLowered.Equals("/t")) || (argumentLowered.Equals("/rina")))
        {
          ForceRunInNotificationAreaOnStartup = true;
        }
        else if ((argumentLowered.Equals("/c")) || (argumentLowered.Equals("/s")))
        {
          // Hide the main window on startup when given the option to both run in the Notification Area and  hide the main window on startup.
          HideMainWindowOnStartup = true;
        }
        else if (argumentLowered.Equals("/dne"))
        {
          ShouldAlwaysRun = true;
        }
        else if (argumentLowered.Equals("/einrina"))
        {
          ExitIfShouldNotRunInNotificationArea = true;
        }
        else if (argumentLowered.Equals("/demo"))
        {
          IsDemoMode = true;
        }
        else if (argumentLowered.Equals("/showbothwaves"))
        {
          ShowBothWavesDisplays = true;
        }
        else if (argumentLowered.Equals("/hidemsg"))
        {
          HideMessage = true;
        }
        else if (argumentLowered.Equals("/controlpanel"))
        {
          // A Control Panel launch also counts as a shortcut launch.
          ControlPanelLaunch = true;
          ShortcutLaunch = true;
        }
        else if (argumentLowered.Equals("/startmenu"))
        {
          // A Start Menu launch also counts as a shortcut launch.
          StartMenuLaunch = true;
          ShortcutLaunch = true;
        }
        else if (argumentLowered.IndexOf(@"/mute", 0) != -1)
        {
          try
          {
            // Only the exact values "playback" and "capture" act; any other value is ignored
            // without logging.
            String WhichMuteType = (argumentLowered.Replace("/mute:",""));
            if (WhichMuteType.Equals("playback"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ChangePlaybackMasterMute, true);
            }
            else if (WhichMuteType.Equals("capture"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ChangeCaptureMasterMute, true);
            }
          }
          catch (Exception qe)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get mute", qe);
          }
        }
        else if (argumentLowered.IndexOf(@"/unmute", 0) != -1)
        {
          try
          {
            String WhichMuteType = (argumentLowered.Replace("/unmute:", ""));
            if (WhichMuteType.Equals("playback"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ChangePlaybackMasterMute, false);
            }
            else if (WhichMuteType.Equals("capture"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ChangeCaptureMasterMute, false);
            }
          }
          catch (Exception qe)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get unmute", qe);
          }
        }
        else if (argumentLowered.IndexOf(@"/obnr", 0) != -1)
        {
          try
          {
            // Values other than the four listed are ignored. "enable" and "disable" switch noise
            // reduction, and the other two set the voice mode.
            String WhichObnrToggleType = (argumentLowered.Replace(@"/obnr:", ""));	// Obtain just the name portion of the command line

            if (WhichObnrToggleType.Equals("enable"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ToggleOBNRsetting, true);
            }
            else if (WhichObnrToggleType.Equals("disable"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ToggleOBNRsetting, false);
            }
            else if (WhichObnrToggleType.Equals("onlymyvoice"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ToggleSSPmode, GlobalDefinitions.SspValues.OnlyMyVoice);
            }
            else if (WhichObnrToggleType.Equals("multiplevoices"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.ToggleSSPmode, GlobalDefinitions.SspValues.Conference);
            }
          }
          catch (Exception qe)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get obnr", qe);
          }
        }
        else if (argumentLowered.IndexOf(@"/lt:", 0) != -1)
        {
          // Convert the substring to a Int64 value.  Because this is used for launch time (in ticks), we don't
          // want to have to make it case-sensitive, so we'll convert the entire string to lower case before comparing it.
          try
          {
            // A value that is not a number, or that overflows Int64, is logged and leaves
            // LaunchTimeInTicks at 0.
            this.LaunchTimeInTicks = Int64.Parse(argumentLowered.Replace("/lt:", ""));
          }
          catch (Exception cle)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get launch time", cle);
          }
        }

        else if (argumentLowered.IndexOf(@"/testing:", 0) != -1)
        {
          try
          {
            // Only "language" is recognised; other values leave TestingOptions unchanged.
            if ((argumentLowered.Replace("/testing:", "")).Equals("language"))
            {
              this.TestingOptions |= TestingLanguage;
            }
          }
          catch (Exception cle)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get testing options", cle);
          }
        }
        else if (argumentLowered.IndexOf(@"/language:", 0) != -1)
        {
          try
          {
            String WhichLanguage = (argumentLowered.Replace("/language:",""));

            // "query" is reserved; any other value is passed on as a language name in lower case.
            if (WhichLanguage.Equals("query"))
            {
              LanguageManager.Instance.QueryLanguage();
            }
            else
            { 
              LanguageManager.Instance.SetLanguage(WhichLanguage);
            }
          }
          catch (Exception cle)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get language options", cle);
          }
        }
        else if (argumentLowered.Equals("/js"))
        {
          EnableJackSense = true;
        }
        else if (argumentLowered.IndexOf(@"/plugmsg", 0) != -1)
        {
          try
          {
            String settingValue = (argumentLowered.Replace("/plugmsg:", ""));
            if (settingValue.Equals("in"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.DisplayTrayNotification, GlobalDefinitions.TrayMessage.Plugged);
            }
            else if (settingValue.Equals("out"))
            {
              ClientManager.Instance.Mediator.NotifyColleagues(Mediator.Messages.DisplayTrayNotification, GlobalDefinitions.TrayMessage.Unplugged);
            }
          }
          catch (Exception cle)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get icon message", cle);
          }
        }
        else if (argumentLowered.Equals("/cp"))
        {
          // If /cp is the last argument, ShowPage stays empty.
          bShowPage = true;
        }
        else if (bShowPage)
        {
          bShowPage = false;
          // Keeps the original case of the argument, not the lower-cased copy.
          ShowPage = argument;
        }
        else if (argumentLowered.Equals("/cxutilsvc"))
        {
          this.RestartedFromCxUtilSvc = true;
        }
        else if (argumentLowered.IndexOf(@"/callapps:", 0) != -1)
        {
          try
          {
            String callAppSetting = (argumentLowered.Replace("/callapps:",""));
            // If parsing fails, nothing is written to the registry. If it succeeds but the write
            // throws, CallApps keeps the parsed value.
            CallApps = Int32.Parse(callAppSetting);

            // Convey the setting to the service through the registry.
            SmartAudio.Core.WinSDKHelpers.RegistryUtils.WriteInt32(Microsoft.Win32.RegistryHive.LocalMachine, GlobalDefinitions.CallarioRegistryKey, GlobalDefinitions.CallApps, CallApps);
          }
          catch (Exception cle)
          {
            SmartAudioLog.Log("CommandLine::Parse()", Severity.FATALERROR, "Failed to get call app", cle);
          }
        }
      }

      // Special case:  if command line was completely empty, then we caused the application to launch from somewhere
      // that doesn't pass parameters, most likely the Control Panel .cpl launching or search launch.
      // We need to treat this case like a shortcut launch so we get exactly the behavior we want.
      if (CommandLineArguments.Length == 0)
      {
        SearchLaunch = true;
        ShortcutLaunch = true;
      }

      // Always returns true; failures in individual options are only logged.
      return true;
    }
  }
  #endregion // CommandLine Class

} // namespace SmartAudio.Core
