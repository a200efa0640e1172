using System.Xml.Serialization;
using Unity;
using WMISettings.Interfaces;
using Infrastructure.Models;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// The XmlType name is the element name in saved files; renaming it breaks loading of existing
    /// profiles.
    /// </summary>
    [XmlType(TypeName = "WiFiActivity")]
    public class WiFiActivityXML : SettingXML
    {
        public ColorXML Color { get; set; }

        public WiFiActivityXML()
        {

        }

        /// <summary>
        /// Creates a WiFiActivityXML instance from the WiFiActivity object.
        /// </summary>
        /// <param name="wifi">WiFiActivity object.</param>
        public WiFiActivityXML(IWiFiActivity wifi)
        {
            this.LED = wifi.LED;
            this.ColorType = wifi.ColorType;
            this.Indicator = wifi.Indicator;
            this.Color = new ColorXML(wifi.Color);
        }

        /// <summary>
        /// Creates a WiFiActivity object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.IWiFiActivity.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            IWiFiActivity setting = container.Resolve<IWiFiActivity>();
            setting.Initialize(this.LED, this.ColorType, false);
            // Color is always written on save; a file without it throws here and the profile fails
            // to load.
            setting.Color = this.Color.ConvertToColor();

            return setting;
        }
    }
}
