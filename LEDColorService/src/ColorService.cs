/*
 * Keeps the saved software-indicator settings and, once started, samples total processor load
 * every second and sends each setting's resulting colour to the firmware as three WMI writes (red,
 * green, blue). A per-light cache of the last colour written means the timer only sends colours
 * that changed, while UpdateSetting always writes. Timer ticks arrive on a thread-pool thread
 * while clients call in over WCF, so every touch of the settings, the cache or the firmware is
 * taken under one lock. Start must come before Stop, which disposes what Start created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using System.Windows.Media;
using Infrastructure.Models;
using Infrastructure.Service;
using Prism.Logging;
using WMISettings.Models.ControlItems;

namespace LEDColorService
{
    /// <summary>
    /// One instance serves every call: keeps the software indicators' settings and, about once a
    /// second, turns the processor load into each light's colour.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ColorService : ILEDColorService
    {
        private readonly object _lock = new object();
        private readonly SoftwareControlLEDManager _manager;
        /// <summary>
        /// Last colour sent to each light; both the timer and UpdateSetting fill it, and the timer
        /// reads it to skip unchanged lights.
        /// </summary>
        private readonly Dictionary<WMI_LED_TYPE, Color> _written = new Dictionary<WMI_LED_TYPE, Color>();
        private PerformanceCounter _processor;
        private Timer _timer;
        /// <summary>
        /// Load from the latest sample in percent; it stays 0 until the first tick, and a
        /// performance counter's first NextValue also returns 0, so the first tick colours lights
        /// as idle.
        /// </summary>
        private float _usage;

        public ColorService(ILoggerFacade logger)
        {
            _manager = new SoftwareControlLEDManager(logger);
        }

        public void Start()
        {
            _processor = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            // Due time 0 runs the first tick at once, then one every 1000 ms.
            _timer = new Timer(_ => Update(), null, 0, 1000);
        }

        public void Stop()
        {
            _timer.Dispose();
            _processor.Dispose();
        }

        private void Update()
        {
            lock (_lock)
            {
                _usage = _processor.NextValue();

                // A null list from the manager is treated as no settings.
                foreach (LEDSetting setting in _manager.GetAllSavedSettings() ?? new List<LEDSetting>())
                {
                    Color color = CurrentColor(setting);
                    // A light is written the first time it is seen and afterwards only when its
                    // colour differs from the cached one, so ticks whose colour matches the cache
                    // make no WMI calls.
                    if (!_written.TryGetValue(setting.Id, out Color last) || last != color)
                        Write(setting.Id, color);
                }
            }
        }

        /// <summary>
        /// The colour the setting shows at the last measured processor load.
        /// </summary>
        private Color CurrentColor(LEDSetting setting)
        {
            // Both the load-to-intensity step and the colour choice belong to ColorUpdater; this
            // method only feeds them the latest sample and the setting's fields.
            return ColorUpdater.GetCurrentColor(setting.GreenToRed, ColorUpdater.GetCurrentIntensity(_usage), setting.Color);
        }

        private void Write(WMI_LED_TYPE led, Color color)
        {
            WMIFunctions.SetIndicatorControlOption(led, WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR, WMISoftwareControlItems.COLOR_RED, color.R, WMIFunctions.WMICall);
            WMIFunctions.SetIndicatorControlOption(led, WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR, WMISoftwareControlItems.GREEN, color.G, WMIFunctions.WMICall);
            WMIFunctions.SetIndicatorControlOption(led, WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR, WMISoftwareControlItems.BLUE, color.B, WMIFunctions.WMICall);
            // The cache records the colour only after all three channels have been sent.
            _written[led] = color;
        }

        /// <summary>
        /// Saves the setting, then writes its colour at once without checking the cache, so the
        /// change shows before the next tick; the colour written is returned.
        /// </summary>
        public Color? UpdateSetting(LEDSetting setting)
        {
            lock (_lock)
            {
                _manager.UpdateSettings(setting);
                Color color = CurrentColor(setting);
                Write(setting.Id, color);
                return color;
            }
        }

        public LEDSetting GetSetting(WMI_LED_TYPE led)
        {
            // Null when there are no saved settings or none for this light.
            lock (_lock)
                return _manager.GetAllSavedSettings()?.Find(s => s.Id == led);
        }

        public void RemoveSetting(WMI_LED_TYPE led, WMI_LED_INDICATOR_OPTION indicator)
        {
            lock (_lock)
                _manager.RemoveSetting(led, indicator);
        }

        public void RemoveAllSettings()
        {
            lock (_lock)
                _manager.RemoveAllSettings();
        }

        /// <summary>
        /// Drops every saved setting, then turns off every light the firmware reports.
        /// </summary>
        public void DisableAll()
        {
            lock (_lock)
            {
                _manager.RemoveAllSettings();

                // Bit i set means light i exists; BitArray numbers bits from the lowest bit of the
                // first byte, so a first byte of 0x05 would mark lights 0 and 2.
                BitArray lights = new BitArray(WMIFunctions.GetLEDTypes(WMIFunctions.WMICall));
                for (int i = 0; i < lights.Count; i++)
                {
                    if (lights.Get(i))
                        WMIFunctions.SetIndicatorOption((WMI_LED_TYPE)i, WMI_LED_INDICATOR_OPTION.DISABLE, WMIFunctions.WMICall);
                }
            }
        }

        /// <summary>
        /// Passes a raw WMI call straight through, so clients reach the firmware by way of this
        /// service.
        /// </summary>
        public byte[] WMICall(string FunctionName, byte[] Parameters)
        {
            return WMIFunctions.WMICall(FunctionName, Parameters);
        }
    }
}
