/*
 * Settings record for one LED under an indicator, holding its Id, color and green-to-red flag, and
 * marked as a data contract. The parameterless constructor lets XmlSerializer rebuild lists of
 * these records. A null color given to the other constructor falls back to Colors.Green.
 */
using Infrastructure.Models;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Infrastructure.Service
{
    [DataContract]
    public class LEDSetting
    {
        #region Serializable Properties

        [DataMember]
        public Color Color { get; set; }

        [DataMember]
        public bool GreenToRed { get; set; }

        [DataMember]
        public WMI_LED_TYPE Id { get; set; }

        [DataMember]
        public WMI_LED_INDICATOR_OPTION Indicator { get; set; }

        #endregion

        public LEDSetting(WMI_LED_TYPE id, WMI_LED_INDICATOR_OPTION indicator, bool greenToRed, Color? color)
        {
            Id = id;
            Color = color == null ? Colors.Green : color.Value;
            GreenToRed = greenToRed;
            Indicator = indicator;
        }

        public LEDSetting() { }

    }
}
