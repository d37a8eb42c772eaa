/*
 * Offers the speaker models reported by a dynamically loaded SmartAudio.Waves.dll as selectable
 * names, and keeps the shared SpeakerProperty's model in step with the selection. The constructor
 * fetches that property from the client manager's global objects, subscribes to its changes, loads
 * the items and takes the current model as the selected value. The chosen name is read from and
 * written to the LocalMachine runtime-variables registry key. The feature is enabled only while
 * the speaker type is Waves.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;

using SmartAudio.Core.Interfaces;
using SmartAudio.Core.WinSDKHelpers;

namespace SmartAudio.Core.Client
{
    public class SpeakerModelSelector : SmartAudio.Core.Client.ItemSelector<string, SpeakerProperty.eSpeakerModels>
    {
        const string _SpeakerModelRegValue = "SpeakerModel";
        private SpeakerProperty _SpeakerProperty = null;
        private SpeakerSetupClient _SpeakerSetupClient = null;
        private bool _isFeatureEnabled = false;

        public SpeakerModelSelector(IClientManager clientManager, SpeakerSetupClient speakerSetupClient) : base("SpeakerModelSelector", clientManager.AudioFactory)
        {
            try
            {
                _clientManager = clientManager;
                _SpeakerSetupClient = speakerSetupClient;
                // If the global object is absent or of another type, a later step throws. The
                // catch below logs it, leaving the selector without items or a selection.
                _SpeakerProperty = clientManager.GlobalObjects["SpeakerProperty"] as SpeakerProperty;
                _SpeakerProperty.SubscribeToPropertyChanges(SpeakerPropertyChanged);
                RefreshSelections();
                SelectedValue = _SpeakerProperty.SpeakerModel;
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("SpeakerModelSelector::constructor", Severity.FATALERROR, exc);
            }
        }

        ~SpeakerModelSelector()
        {
            _SpeakerSetupClient.UnsubscribeFromPropertyChanges(SpeakerPropertyChanged);
        }

        public void InitModelSelection()
        {
            try
            {
                // Use the stored registry value, or the first model if none is stored
                string regStringValue = string.Empty;
                // A failed read and an empty stored value are treated alike: both fall back to the
                // first listed model name.
                if(!RegistryUtils.ReadString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, ref regStringValue) || regStringValue == String.Empty)
                {
                    regStringValue = ItemsCollection[0];
                }
                this.SelectedItem = regStringValue;
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("SpeakerProperty::InitSpeakerSizeSelection", Severity.FATALERROR, exc);
            }
        }

        public void SaveModelSelection(string selectedItem)
        {
            try
            {
                // Save to Registry
                if (false == RegistryUtils.WriteString(RegistryHive.LocalMachine, SmartAudioRTVariables.RuntimeVariablesRegistryKey, _SpeakerModelRegValue, selectedItem))
                {
                    SmartAudioLog.Log("SpeakerProperty::SaveModelSelection", Severity.FATALERROR, "Failed to save speaker model to RTV");
                }
                // The selection is applied even when the registry write failed, so the in-memory
                // model can differ from the stored one.
                SelectedItem = selectedItem;
            }

            catch (Exception exc)
            {
                SmartAudioLog.Log("SpeakerProperty::SaveModelSelection", Severity.FATALERROR, exc);
            }
        }

        private void SpeakerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only notices from the shared SpeakerProperty are relayed. A model change refreshes
            // SelectedItem bindings, and a type change refreshes IsFeatureEnabled, because that
            // getter is derived from the type.
            if(sender == _SpeakerProperty)
            {
                if (e.PropertyName == _SpeakerModelRegValue)
                {
                    FirePropertyChanged("SelectedItem");
                }
                else if(e.PropertyName == "SpeakerType")
                {
                    FirePropertyChanged("IsFeatureEnabled");
                }
            }
        }

        public override bool OnLanguageChanged(object reserved)
        {
            // Items are reloaded before the notices fire so listeners read the rebuilt collection.
            // The base handler runs last, and its result is returned.
            RefreshSelections();

            FirePropertyChanged("ItemsCollection");
            FirePropertyChanged("SelectedItem");

            return base.OnLanguageChanged(reserved);
        }

        public void RefreshSelections()
        {
            Clear();

            try
            {

                // The list was already cleared, so if the DLL is not found relative to the current
                // directory, or loading fails, the selector has no items.
                if(File.Exists(@"SmartAudio.Waves.dll"))
                {
                    Assembly myAssembly = System.Reflection.Assembly.LoadFrom(@"SmartAudio.Waves.dll");
                    object myObject = myAssembly.CreateInstance("SmartAudio.Waves.Client.WavesPluginController");
                    Type myType = myObject.GetType();

                    MethodInfo Method = myType.GetMethod("GetTorritixSpeakerModels");
                    Dictionary<int, string> myModelsCollection = new Dictionary<int, string>();
                    // The method is invoked with no target and no arguments, so it must be static.
                    // Its int keys are cast straight to eSpeakerModels, and its strings become the
                    // display names.
                    myModelsCollection = (Dictionary<int, string>)Method.Invoke(null, null);
                    foreach (KeyValuePair<int, string> model in myModelsCollection)
                    {
                        AddItem(model.Value, (SpeakerProperty.eSpeakerModels)model.Key);
                    }
                }
            }
            catch (Exception exc)
            {
                SmartAudioLog.Log("SpeakerModelSelector::RefreshSelections", Severity.FATALERROR, exc);
            }
        }

        public override string SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                // A null name is ignored without any notice. Otherwise the name is mapped back to
                // its enum value, and both the SelectedItem and SpeakerModel notices are raised.
                if (value != null)
                {
                    try
                    {
                        _SpeakerProperty.SpeakerModel = LookupValueFromKey(value);
                        FirePropertyChanged("SelectedItem");
                        FirePropertyChanged(_SpeakerModelRegValue);
                    }
                    catch (Exception exc)
                    {
                        SmartAudioLog.Log("SpeakerModelSelector::SelectedItem:set", Severity.FATALERROR, exc);
                    }
                }

            }
        }

        public override bool IsFeatureEnabled
        {
            get
            {
                // Recomputed on every read, so a value stored through the setter is overwritten
                // the next time this getter runs.
                _isFeatureEnabled = _SpeakerProperty.SpeakerType == SpeakerProperty.eSpeakerTypes.Waves;
                return _isFeatureEnabled;
            }
            set { _isFeatureEnabled = value; }
        }
    }
}
