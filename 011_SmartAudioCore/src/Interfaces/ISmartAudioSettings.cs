/*
 * Holds the user-facing audio settings: popup, tray, locale and skin choices, with named lookup
 * and a save call.
 */
using System;

namespace SmartAudio.Core.Interfaces
{
  public interface ISmartAudioSettings
  {
    bool ShowJackPopup { get; set; }
    bool ShowJackPopupBalloon { get; set; }
    bool RunInSystemTray { get; set; }
    string SelectedLocale { get; set; }
    bool OverrideCurrentLocale { get; set; }
    Guid SelectedSkin { get; set; }

    object GetSetting(string settingName);

    bool Save();
  }
}
