using System.Xml.Serialization;
using WMISettings.Interfaces;
using Infrastructure.Models;
using Unity;
using System.Collections.Generic;
using WMISettings.Models.Indicators;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// The XmlType name is the element name in saved files; renaming it breaks loading of existing
    /// profiles.
    /// </summary>
    [XmlType(TypeName = "PowerStateIndicator")]
    public class PowerStateXML : SettingXML
    {
        public List<PowerStateSettingXML> States { get; set; }

        public PowerStateXML()
        {

        }

        /// <summary>
        /// Creates a PowerStateXML instance from the PowerState object.
        /// </summary>
        /// <param name="power">PowerState object.</param>
        public PowerStateXML(IPowerState power)
        {
            this.LED = power.LED;
            this.ColorType = power.ColorType;
            this.Indicator = power.Indicator;
            // A new list is made so the state entries are written in the same order as
            // power.States.
            this.States = new List<PowerStateSettingXML>();

            foreach(var s in power.States)
            {
                this.States.Add(new PowerStateSettingXML(s));
            }
        }

        /// <summary>
        /// Creates a PowerState object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.IPowerState.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            IPowerState setting = container.Resolve<IPowerState>();
            setting.Initialize(this.LED, this.ColorType, false);

            // The stored list replaces whatever states Initialize left on the setting rather than
            // adding to them.
            setting.States = new List<PowerStateSetting>();
            // A file with no state entries leaves States null and the loop throws, so such a
            // profile fails to load.
            foreach (var s in this.States)
            {
                setting.States.Add(s.SettingFromXML());
            }

            return setting;
        }
    }
}
