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
    [XmlType(TypeName = "HDDActivity")]
    public class HDDActivityXML : SettingXML
    {
        public BASIC_BEHAVIOR Behavior { get; set; }
        public ColorXML Color { get; set; }

        public HDDActivityXML()
        {

        }

        /// <summary>
        /// Creates a HDDActivityXML instance from the HDDActivity object.
        /// </summary>
        /// <param name="hdd">HDDActivity object.</param>
        public HDDActivityXML(IHDDActivity hdd)
        {
            this.LED = hdd.LED;
            this.ColorType = hdd.ColorType;
            this.Indicator = hdd.Indicator;
            this.Behavior = hdd.Behavior;
            // The colour is written for every behaviour, so reading always expects a Color
            // element.
            this.Color = new ColorXML(hdd.Color);
        }

        /// <summary>
        /// Creates a HDDActivity object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.IHDDActivity.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            IHDDActivity setting = container.Resolve<IHDDActivity>();

            // Initialize runs before the colour and behaviour are set so those values win over any
            // it applies.
            setting.Initialize(this.LED, this.ColorType, false);
            // A missing Color element throws here and makes the whole profile fail to load.
            setting.Color = this.Color.ConvertToColor();
            setting.Behavior = this.Behavior;

            return setting;
        }
    }
}
