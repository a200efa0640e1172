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
    [XmlType(TypeName = "EthernetActivity")]
    public class EthernetActivityXML : SettingXML
    {
        public ETHERNET_OPTION EthernetOption { get; set; }
        public ColorXML Color { get; set; }

        public EthernetActivityXML()
        {

        }

        /// <summary>
        /// Creates a EthernetActivityXML instance from the EthernetActivity object.
        /// </summary>
        /// <param name="ethernet">EthernetActivity object.</param>
        public EthernetActivityXML(IEthernetActivity ethernet)
        {
            this.LED = ethernet.LED;
            this.ColorType = ethernet.ColorType;
            this.Indicator = ethernet.Indicator;

            this.EthernetOption = ethernet.EthernetOption;
            // The colour is always written, unlike CPU usage and power limit, so reading expects
            // it to be present.
            this.Color = new ColorXML(ethernet.Color);
        }

        /// <summary>
        /// Creates a EthernetActivity object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.IEthernetActivity.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            IEthernetActivity setting = container.Resolve<IEthernetActivity>();

            setting.Initialize(this.LED, this.ColorType, false);
            // A file without a Color element leaves this null and throws here; the failure is
            // logged in ProfileFromXML and the whole profile is dropped.
            setting.Color = this.Color.ConvertToColor();
            setting.EthernetOption = this.EthernetOption;

            return setting;
        }
    }
}
