/*
 * Keeps LEDSetting records in a single XML file in the machine-wide app folder. Each change loads
 * the whole list, edits it by matching LED Id, then deletes the file and serializes the list
 * again. Reading, deleting and writing errors are logged at High priority instead of being thrown.
 * Only the CPU software indicator maps to a file name; every other indicator resolves to an empty
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Prism.Logging;
using Infrastructure.Libraries;
using Infrastructure.Service;

namespace Infrastructure.Models
{
    public class SoftwareControlLEDManager
    {
        /// <summary>
        /// Full path of the CPU settings file, read directly by GetAllSavedSettings and
        /// RemoveSettings.
        /// </summary>
        private string _cpuPath;
        private string _folderPath;
        private ILoggerFacade _logger;

        public SoftwareControlLEDManager(ILoggerFacade logger)
        {
            _logger = logger;
            _folderPath = AppPathData.GetCommonAppFolder();
            _cpuPath = Path.Combine(_folderPath, AppPathData.SoftwareControlSettingsFileName_CPU);
        }

        /// <summary>
        /// Replaces the entry whose Id matches, or appends one, so each LED appears at most once in
        /// the list. For example, a saved list [A, B] updated with a new B keeps B at index 1 with
        /// the new values.
        /// </summary>
        public void UpdateSettings(LEDSetting setting)
        {
            List<LEDSetting> Settings = GetSavedSettings(setting.Indicator);
            string FileName = GetFileName(setting.Indicator);

            int Index = Settings.FindIndex(p => p.Id == setting.Id);

            if (Index >= 0)
                Settings[Index] = setting;
            else
                Settings.Add(setting);

            // The old file is removed before the new list is written. If serialization then fails,
            // the error is only logged.
            DeleteFile(FileName);
            SaveFile(Settings, FileName);

            // Runs after the save, and drops this LED from the CPU file when the setting belongs
            // to another indicator.
            RemoveOtherIndicatorSettings(setting.Id, setting.Indicator);
        }

        /// <summary>
        /// Removes the first entry for the LED if there is one. The file is rewritten even when
        /// nothing matched.
        /// </summary>
        public void RemoveSetting(WMI_LED_TYPE led, WMI_LED_INDICATOR_OPTION indicator)
        {
            List<LEDSetting> Settings = GetSavedSettings(indicator);
            string FileName = GetFileName(indicator);

            int Index = Settings.FindIndex(p => p.Id == led);

            if (Index >= 0)
                Settings.RemoveAt(Index);

            DeleteFile(FileName);
            SaveFile(Settings, FileName);
        }

        /// <summary>
        /// Deletes the CPU file outright. GetSavedSettings then yields an empty list, while
        /// GetAllSavedSettings yields null.
        /// </summary>
        public void RemoveAllSettings()
        {
            string FileName = GetFileName(WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU);
            DeleteFile(FileName);
        }

        /// <summary>
        /// Acts only for indicators other than the CPU one, removing the LED from the CPU file.
        /// </summary>
        private void RemoveOtherIndicatorSettings(WMI_LED_TYPE led, WMI_LED_INDICATOR_OPTION indicator)
        {
            if (indicator != WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU)
                RemoveSetting(led, WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU);
        }

        private void SaveFile(List<LEDSetting> settings, string fileName)
        {
            try
            {
                XMLSerialization.Serialize<List<LEDSetting>>(settings, _folderPath, fileName, "");
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        private void DeleteFile(string FileName)
        {
            try
            {
                File.Delete(Path.Combine(_folderPath, FileName));
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// A missing or zero-length file makes the deserializer return null, and read errors are
        /// logged. Both cases become an empty list, so callers can call FindIndex and Add on the
        /// result without a null check.
        /// </summary>
        private List<LEDSetting> GetSavedSettings(WMI_LED_INDICATOR_OPTION indicator)
        {
            List<LEDSetting> Settings = null;
            string FileName = GetFileName(indicator);

            try
            {
                Settings = XMLSerialization.DeserializeFromXmlFile<List<LEDSetting>>(Path.Combine(_folderPath, FileName), "");
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            if (Settings == null)
                return new List<LEDSetting>();

            return Settings;
        }

        /// <summary>
        /// Every indicator other than the CPU one gets an empty name. Path.Combine with an empty
        /// name returns the folder path itself.
        /// </summary>
        private static string GetFileName(WMI_LED_INDICATOR_OPTION indicator)
        {
            if (indicator == WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU)
                return AppPathData.SoftwareControlSettingsFileName_CPU;

            return "";
        }

        /// <summary>
        /// Unlike GetSavedSettings, this method returns the deserializer's result as is. A missing
        /// or empty file therefore yields null, while an exception leaves the initial empty list.
        /// </summary>
        public List<LEDSetting> GetAllSavedSettings()
        {
            List<LEDSetting> Settings = new List<LEDSetting>();

            try
            {
                Settings = XMLSerialization.DeserializeFromXmlFile<List<LEDSetting>>(_cpuPath, "");
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            return Settings;
        }

        /// <summary>
        /// Removes every listed LED in one load and one write. For example, a file [A, B, C] with
        /// Leds [B, D] is saved as [A, C]. The file is overwritten without being deleted first.
        /// </summary>
        public void RemoveSettings(List<WMI_LED_TYPE> Leds)
        {
            List<LEDSetting> Settings = null;

            try
            {
                Settings = XMLSerialization.DeserializeFromXmlFile<List<LEDSetting>>(_cpuPath, "");
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            foreach (WMI_LED_TYPE led in Leds)
            {
                if (Settings != null)
                {
                    int Index = Settings.FindIndex(p => p.Id == led);

                    if (Index >= 0)
                        Settings.RemoveAt(Index);
                }
            }

            // If the file could not be read, or did not exist, nothing is written.
            if (Settings != null)
            {
                try
                {
                    XMLSerialization.Serialize<List<LEDSetting>>(Settings, _folderPath, AppPathData.SoftwareControlSettingsFileName_CPU, "");
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                }
            }
        }
    }
}
