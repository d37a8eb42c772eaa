/*
 * Collects equalizer presets into one list: built-in presets from the LocalMachine hive with ids
 * counting up from 0, then user presets from the CurrentUser hive starting at id 100.
 * EQEqualizerClient._hive is static and shared, so each lookup sets it first. A list update always
 * leaves it on LocalMachine.
 */
using System.Collections.Generic;

namespace SmartAudio.Core.Client
{
    public class EQPresetListClient
    {
        public List<EQEqualizerClient> _presetList = new List<EQEqualizerClient>();
        private int _userPresetId = 100;

        public EQPresetListClient()
        {
            UpdatePresetList();
        }       
      
        public void AddUserItem(int userPersetId)
        {
            // Left on CurrentUser afterwards, unlike UpdatePresetList.
            EQEqualizerClient._hive = Microsoft.Win32.RegistryHive.CurrentUser;
            _presetList.Add(new EQEqualizerClient(userPersetId));
        }

        public void UpdatePresetList()
        {                
            _presetList.Clear();
            int id = 0;
            _userPresetId = 100;          
            EQEqualizerClient._hive = Microsoft.Win32.RegistryHive.LocalMachine;
            // Built-in ids must be contiguous, because the first invalid id ends the scan.
            while (EQEqualizerClient.IsPresetValid(id))
            {
                _presetList.Add(new EQEqualizerClient(id++));
            }
            EQEqualizerClient._hive = Microsoft.Win32.RegistryHive.CurrentUser;
            int count = EQEqualizerClient.UserPresetCount();
            int matchCount = 0;
            // Scans ids from 100 until as many valid user presets as counted are found; gaps in
            // the numbering are skipped.
            while (count != 0)
            {
                // Example: with a count of 2 and valid ids 100 and 103, both are added and the
                // scan stops at 103.
                if (EQEqualizerClient.IsPresetValid(_userPresetId))
                {
                    _presetList.Add(new EQEqualizerClient(_userPresetId));
                    matchCount++;
                }
                if (matchCount == count)
                    break;
                _userPresetId++;
            }
            EQEqualizerClient._hive = Microsoft.Win32.RegistryHive.LocalMachine;
        }

        public void UpdateEQ(int id)
        {
            foreach(EQEqualizerClient client in _presetList)
            {
                // Only the first preset with a matching id is updated, and an unknown id does
                // nothing.
                if(client.ProfileId == id)
                {
                    client.UpdateEQ();
                    break;
                }
            }
        }        
    }
}
