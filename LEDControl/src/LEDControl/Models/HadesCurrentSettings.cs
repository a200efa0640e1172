using Infrastructure.Events;
using Infrastructure.Interfaces;
using Infrastructure.Models;
using LEDControl.Interfaces;
using Unity;
using Microsoft.Win32;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using WMISettings.Interfaces;

namespace LEDControl.Models
{
    /// <summary>
    /// Keeps the live LED settings read through the WMI wrapper, plus a snapshot taken by
    /// DisableAll so the lights can be restored later.
    /// </summary>
    public class HadesCurrentSettings : ICurrentSettings
    {
        IEventAggregator _events;
        ILoggerFacade _logger;
        IUnityContainer _container;
        IWMIWrapper _wmiWrapper;
        List<ISetting> _currentSettings;
        List<ISetting> _previousSettings;
        SessionSwitchEventHandler _sessionSwitch;

        public List<ISetting> CurrentSettings
        {
            get { return _currentSettings; }
        }

        public HadesCurrentSettings(IEventAggregator events, IUnityContainer container, ILoggerFacade logger)
        {
            _events = events;
            _container = container;
            _logger = logger;

            _previousSettings = null;

            _events.GetEvent<DisableAllEvent>().Subscribe(RevertDisableAll);
            _events.GetEvent<ResetDefaults>().Subscribe(ResetToDefaults);
            _events.GetEvent<UpdateSettingEvent>().Subscribe(UpdateSetting);

            // If the wrapper fails to resolve, the error is logged and _wmiWrapper stays null. The
            // ?. below then leaves _currentSettings null, which GetLEDSetting, GetLEDIndicators and
            // UpdateSetting treat as having nothing to find.
            try
            {
                _wmiWrapper = _container.Resolve<IWMIWrapper>();
            }
            catch(Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            // SystemEvents is static, so this subscription keeps the instance reachable for as
            // long as it is attached.
            _sessionSwitch = new SessionSwitchEventHandler(SessionSwitchHandler);
            Microsoft.Win32.SystemEvents.SessionSwitch += _sessionSwitch;

            _currentSettings = _wmiWrapper?.GetCurrentSettings();            
        }

        private void SessionSwitchHandler(object sender, SessionSwitchEventArgs eventArgs)
        {
            // Lock, unlock and logoff are ignored. Only the connect, disconnect, logon and
            // remote-control reasons reread the settings.
            switch (eventArgs.Reason)
            {
                case SessionSwitchReason.ConsoleConnect:
                case SessionSwitchReason.ConsoleDisconnect:
                case SessionSwitchReason.RemoteConnect:
                case SessionSwitchReason.RemoteDisconnect:
                case SessionSwitchReason.SessionLogon:
                case SessionSwitchReason.SessionRemoteControl:
                    RefreshSettings();
                    break;
            }
        }    

        private void RefreshSettings()
        {
            _currentSettings = _wmiWrapper?.GetCurrentSettings();
            // Publish after the list is replaced, so that subscribers such as
            // HadesSettingOptions.UpdateProfile rebuild from the new list.
            _events.GetEvent<UpdateAllSettingsEvent>().Publish();
        }

        /// <summary>
        /// Requires _currentSettings to be non-null. Each LED gets an IDisable with the same LED
        /// and colour type. The old settings are kept for RevertDisableAll.
        /// </summary>
        public void DisableAll()
        {            
            _wmiWrapper.RemoveAllSoftwareControlSettings();
            // The new list holds the same setting objects, not copies of them.
            _previousSettings = new List<ISetting>();

            foreach (var item in _currentSettings)
            {
                _previousSettings.Add(item);
            }

            _currentSettings = new List<ISetting>();
            foreach (var item in _previousSettings)
            {
                ISetting disable = _container.Resolve<IDisable>();
                disable.Initialize(item.LED, item.ColorType, true);
                _currentSettings.Add(disable);
            }

            _events.GetEvent<UpdateAllSettingsEvent>().Publish();
            // This instance also receives this event, but RevertDisableAll ignores true. Only a
            // later false restores the snapshot.
            _events.GetEvent<DisableAllEvent>().Publish(true);
        }

        private void RevertDisableAll(bool Disable)
        {
            if (Disable)
            {
                return;
            }

            // The snapshot is cleared after restoring, so a second revert only republishes.
            if (_previousSettings != null)
            {
                UpdateAllSettings(_previousSettings);
                _previousSettings = null;
            }

            _events.GetEvent<UpdateAllSettingsEvent>().Publish();
        }

        /// <summary>
        /// Applies the factory defaults, then has the firmware keep them.
        /// </summary>
        private void ResetToDefaults(bool Reset)
        {
            if (!Reset)
                return;

            UpdateAllSettings(_container.Resolve<IDefaultSettings>().GetDefaultSettings());
            UpdateBIOSDefaults();
        }

        public void UpdateBIOSDefaults()
        {
            _wmiWrapper.SaveBIOSDefaults();
        }

        /// <summary>
        /// Returns the first setting for the LED. Returns null if there is none or the list is
        /// null.
        /// </summary>
        public ISetting GetLEDSetting(WMI_LED_TYPE id)
        {
            ISetting setting = null;

            if (_currentSettings == null)
                return setting;

            foreach (var currentSetting in _currentSettings)
            {
                if (currentSetting.LED == id)
                {
                    setting = currentSetting;
                    break;
                }
            }

            return setting;
        }

        /// <summary>
        /// Starts from fresh objects bound to the LED. The stored setting, which is the last match
        /// in the list, replaces the one of its kind. Each cast needs the setting to implement the
        /// interface that matches its Indicator.
        /// </summary>
        public IIndicators GetLEDIndicators(WMI_LED_TYPE LED)
        {
            IIndicators indicators = _container.Resolve<IIndicators>();
            indicators.SetLED(LED);            

            ISetting setting = null;
            if (_currentSettings == null)
                return indicators;

            foreach (var currentSetting in _currentSettings)
            {
                if (currentSetting.LED == LED)
                    setting = currentSetting;                    
            }

            if (setting == null)
                return indicators;
            
            switch (setting.Indicator)
            {
                case WMI_LED_INDICATOR_OPTION.DISABLE:
                    indicators.Disable = (IDisable)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR:
                    indicators.EthernetActivity = (IEthernetActivity)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR:
                    indicators.HDDActivity = (IHDDActivity)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.POWER_LIMIT_INDICATOR:
                    indicators.PowerLimit = (IPowerLimit)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR:
                    indicators.PowerState = (IPowerState)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU:
                    indicators.CPUUsage = (ICPUUsage)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR:
                    indicators.Unknown = (IUnknownSoftware)setting;
                    break;
                case WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR:
                    indicators.WiFiActivity = (IWiFiActivity)setting;
                    break;
            }

            return indicators;
        }

        /// <summary>
        /// Only replaces the list entry for the same LED and does not call the WMI wrapper. An LED
        /// not in the list is ignored.
        /// </summary>
        public void UpdateSetting(ISetting Setting)
        {
            if (_currentSettings == null)
                return;
            
            int indexChange = _currentSettings.FindIndex(p => p.LED == Setting.LED);

            if (indexChange >= 0)
            {
                _currentSettings[indexChange] = Setting;
            }
        }

        public void UpdateAllSettings(List<ISetting> Settings)
        {
            _wmiWrapper.RemoveAllSoftwareControlSettings();
            _currentSettings = new List<ISetting>();

            foreach (var setting in Settings)
            {
                // Relies on enum order: any indicator valued above SOFTWARE_INDICATOR_CPU becomes an
                // IUnknownSoftware on the same LED and colour type.
                if((int)setting.Indicator > (int)WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU)
                {
                    IUnknownSoftware unknown = _container.Resolve<IUnknownSoftware>();
                    unknown.Initialize(setting.LED, setting.ColorType, true);
                    _currentSettings.Add(unknown);
                    continue;
                }

                // This mutates the caller's setting object.
                setting.ApplySetting = true;
                _currentSettings.Add(setting);
            }

            _events.GetEvent<UpdateAllSettingsEvent>().Publish();
        }
    }
}
