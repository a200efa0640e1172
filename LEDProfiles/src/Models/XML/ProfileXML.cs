using Infrastructure.Interfaces;
using Unity;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using WMISettings.Interfaces;
using Prism.Logging;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// The XmlType and element names below fix the format of saved files; changing them makes
    /// existing profiles unreadable.
    /// </summary>
    [XmlType(TypeName = "Profile")]
    [Serializable()]
    public class ProfileXML
    {
        [XmlElement("ProfileName")]
        public string Name { get; set; }

        /// <summary>
        /// Every SettingXML subclass must be listed here or XmlSerializer cannot write or read it;
        /// the list and the switch in ConvertToXML must cover the same types.
        /// </summary>
        [XmlElement("LED")]
        // Allows the XmlSerializer to serialize the derived classes for SettingXML, members of the
        // XmlElement List LEDs
        [XmlElement(Type = typeof(CPUUsageXML))]
        [XmlElement(Type = typeof(DisableXML))]
        [XmlElement(Type = typeof(EthernetActivityXML))]
        [XmlElement(Type = typeof(HDDActivityXML))]
        [XmlElement(Type = typeof(PowerLimitXML))]
        [XmlElement(Type = typeof(PowerStateXML))]
        [XmlElement(Type = typeof(WiFiActivityXML))]
        [XmlElement(Type = typeof(SettingXML))]
        public List<SettingXML> Settings { get; set; }

        public ProfileXML()
        {
        }

        /// <summary>
        /// Creates a ProfileXML instance from the LEDProfile object.
        /// </summary>
        /// <param name="profile">LEDProfile object.</param>
        public ProfileXML(LEDProfile profile)
        {
            this.Name = profile.Name;
            // Settings are written in the order of profile.LEDSettings, and ProfileFromXML
            // restores them in that order.
            this.Settings = new List<SettingXML>();

            foreach (ISetting setting in profile.LEDSettings)
            {
                Settings.Add(ConvertToXML(setting));
            }
        }

        /// <summary>
        /// Helper function to convert the LED to a XML object for serialization.
        /// </summary>
        /// <param name="setting">The LED to convert to a XML version.</param>
        /// <returns>Serializable version of the LED class.</returns>
        private SettingXML ConvertToXML(ISetting setting)
        {
            // An indicator not in the switch returns null, which is added to the list as an empty
            // entry.
            switch (setting.Indicator)
            {
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.DISABLE:
                    return new DisableXML((IDisable)setting);
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.ETHERNET_INDICATOR:
                    return new EthernetActivityXML((IEthernetActivity)setting);
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.HDD_ACTIVITY_INDICATOR:
                    return new HDDActivityXML((IHDDActivity)setting);
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.POWER_LIMIT_INDICATOR:
                    return new PowerLimitXML((IPowerLimit)setting);
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.POWER_STATE_INDICATOR:
                    return new PowerStateXML((IPowerState)setting);
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.SOFTWARE_INDICATOR_CPU:
                    return new CPUUsageXML((ICPUUsage)setting);
                case Infrastructure.Models.WMI_LED_INDICATOR_OPTION.WIFI_INDICATOR:
                    return new WiFiActivityXML((IWiFiActivity)setting);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates and returns a LEDProfile object from the deserialized data in this object.
        /// </summary>
        /// <param name="container">IUnityContainer used for the unity container for the exe data.</param>
        /// <returns>LEDProfile object with the data deserialized from XML.</returns>
        public LEDProfile ProfileFromXML(IUnityContainer container, ILoggerFacade logger)
        {
            List<ISetting> settings = new List<ISetting>();

            // A file with no setting elements may leave Settings null, in which case this loop
            // throws and the caller's catch returns null.
            foreach (SettingXML led in Settings)
            {
                ISetting setting = null;
                try
                {
                    setting = led.SettingFromXML(container);
                }
                catch(Exception e)
                {
                    logger.Log(e.ToString(), Category.Exception, Priority.High);
                    // Any one setting that fails makes the whole profile fail, so a profile is
                    // never applied with some LEDs missing.
                    return null;
                }

                if (setting != null)
                {
                    settings.Add(setting);
                }
                else
                    return null;
            }

            // The name is trimmed, so a name saved with surrounding spaces loads under a different
            // name than its file name; a missing name throws here.
            return new LEDProfile(this.Name.Trim(), settings, true);
        }
    }
}
