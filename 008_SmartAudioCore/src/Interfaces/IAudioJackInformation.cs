/*
 * Describes one jack to the UI. It gives the driver configuration and plug state, WPF Style
 * objects for its presentation and images, visibility flags, retask support and supported types,
 * popup messages and link text, and a type selector. FirePropertyChanged lets other code raise a
 * change notice by property name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CxHDAudioAPILib;
using SmartAudio.Core.Client;

namespace SmartAudio.Core.Interfaces
{
    public interface IAudioJackInformation
    {
        CxHDAudioJackConfig AudioJackConfig { get; }
        bool IsJackPluggedIn { get; }
        Style JackPresentation { get; }
        bool IsShowJackInformationLabel { get; }
        bool IsShowJackTypeImage { get; }
        bool IsShowJackImage { get; }
        bool IsJackRetaskable { get; }
        Style JackImageStyle { get; }
        Style JackTypeImageStyle { get; }
        List<CxHDAudioAPILib.CxIOJackType> SupportedTypes { get; }
        void FirePropertyChanged( String propertyName );
        String JackPoupupMessage { get; set; }
        String JackPopupSettingsMessage { get; set; }
        AudioJackTypeSelector JackTypeSelector { get; }
        String LinkTextToMainPage { get; }
        Boolean ShowJackPopup { get; set; }
    }
}
