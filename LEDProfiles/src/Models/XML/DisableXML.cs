using System.Xml.Serialization;
using LEDProfiles.Models.XML;
using Unity;
using WMISettings.Interfaces;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// Serialized form of a disabled LED; it carries only the base fields, so nothing beyond LED
    /// and colour type is restored.
    /// </summary>
    [XmlType(TypeName = "Disable")]
    public class DisableXML : SettingXML
    {
        public DisableXML()
        {

        }

        /// <summary>
        /// Creates a DisableXML instance from the Disable object.
        /// </summary>
        /// <param name="disable">Disable object.</param>
        public DisableXML(IDisable disable)
        {
            // Indicator is stored so that ConvertToXML in ProfileXML and the serialized type stay
            // in agreement for this case.
            this.LED = disable.LED;
            this.ColorType = disable.ColorType;
            this.Indicator = disable.Indicator;
        }

        /// <summary>
        /// Creates a Disable object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.IDisable.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            IDisable setting = container.Resolve<IDisable>();

            // Only initialization is needed, since a disabled LED has no further state to restore.
            setting.Initialize(this.LED, this.ColorType, false);

            return setting;
        }
    }
}
