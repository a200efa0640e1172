using System.Xml.Serialization;
using Unity;
using Infrastructure.Models;
using Prism.Logging;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// Base for every serialized LED setting; each subclass has a matching XmlElement entry in
    /// ProfileXML and an XmlType naming its element.
    /// </summary>
    public abstract class SettingXML
    {
        public WMI_LED_TYPE LED { get; set; }
        public WMI_LED_COLOR_TYPE ColorType { get; set; }
        /// <summary>
        /// Indicator decides which subclass ConvertToXML builds, so it must match the concrete
        /// type.
        /// </summary>
        public WMI_LED_INDICATOR_OPTION Indicator { get; set; }

        /// <summary>
        /// Creates a saved version (an ISetting object) from the serilalized data saved
        /// in the derived class.
        /// </summary>
        /// <param name="container">IUnityContainer object used to resolve the ISetting to return.</param>
        /// <returns>ISetting object.</returns>
        public abstract Infrastructure.Interfaces.ISetting SettingFromXML(IUnityContainer container);
    }
}
