using System.Xml.Serialization;
using LEDProfiles.Models.XML;
using WMISettings.Interfaces;
using Infrastructure.Models;
using Unity;

namespace LEDProfiles.Models.XML
{
    // If you add a new property to one of the XML classes, you MUST update the
    // following functions otherwise it will just return the default:
    // - constructor that takes in an object of the same class with the objects properties
    // - SettingFromXML(IUnityContainer container)

    [XmlType(TypeName = "PowerLimit")]
    public class PowerLimitXML : SettingXML
    {
        public COLOR_OPTION ColorOption { get; set; }
        public ColorXML Color { get; set; }

        public PowerLimitXML()
        {

        }

        /// <summary>
        /// Creates a PowerLimitXML instance from the PowerLimit object.
        /// </summary>
        /// <param name="power">PowerLimit object.</param>
        public PowerLimitXML(IPowerLimit power)
        {
            // Base fields are copied first; Indicator selects this class when the profile is
            // serialized.
            this.LED = power.LED;
            this.ColorType = power.ColorType;
            this.Indicator = power.Indicator;
            this.ColorOption = power.ColorOption;

            // Only a custom colour option stores a colour; other options save no Color element and
            // reading keeps the setting's own colour.
            this.Color = (this.ColorOption == COLOR_OPTION.SINGLE_COLOR) ? new ColorXML(power.Color) : null;
        }

        /// <summary>
        /// Creates a PowerLimit object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.IPowerLimit.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            // Each call resolves a fresh setting from the container, which is then filled from the
            // stored values.
            IPowerLimit setting = container.Resolve<IPowerLimit>();
            setting.Initialize(this.LED, this.ColorType, false);

            // Color is null for non-custom options, so this check is what lets those profiles
            // load.
            if(this.Color != null)
            {
                setting.Color = this.Color.ConvertToColor();
            }

            // The option is set after the colour so the stored option is the final value whatever
            // the colour assignment did.
            setting.ColorOption = this.ColorOption;

            return setting;
        }
    }
}
