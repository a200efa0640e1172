using System.Xml.Serialization;
using LEDProfiles.Models.XML;
using Unity;
using Infrastructure.Models;
using WMISettings.Interfaces;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// The XmlType name is the element name in saved files; changing it makes existing profiles
    /// unreadable.
    /// </summary>
    [XmlType(TypeName = "CPUUsage")]
    public class CPUUsageXML : SettingXML
    {
        public COLOR_OPTION ColorOption { get; set; }
        public ColorXML Color { get; set; }

        public CPUUsageXML()
        {

        }

        /// <summary>
        /// Creates a CPUUsageXML instance from the CPUUsage object.
        /// </summary>
        /// <param name="cpu">CPUUsage object.</param>
        public CPUUsageXML(ICPUUsage cpu)
        {
            this.LED = cpu.LED;
            this.ColorType = cpu.ColorType;
            this.Indicator = cpu.Indicator;
            this.ColorOption = cpu.ColorOption;

            // The colour is written only for a custom colour option; otherwise the element is
            // omitted and stays null on reading.
            this.Color = this.ColorOption == COLOR_OPTION.SINGLE_COLOR ? new ColorXML(cpu.Color) : null;
        }

        /// <summary>
        /// Creates a CPUUsage object from the serialized data and returns it.
        /// </summary>
        /// <param name="container">IUnityContainer used to resolve WMISettings.Interfaces.ICPUUsage.</param>
        /// <returns>ISetting object representing the object stored in this class.</returns>
        public override Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container)
        {
            ICPUUsage setting = container.Resolve<ICPUUsage>();

            // Initialize runs first so that the colour and option set afterwards are not replaced
            // by it.
            setting.Initialize(this.LED, this.ColorType, false);

            // A missing colour leaves whatever colour the resolved setting already has.
            if (this.Color != null)
                setting.Color = this.Color.ConvertToColor();

            setting.ColorOption = this.ColorOption;

            return setting;
        }
    }
}
