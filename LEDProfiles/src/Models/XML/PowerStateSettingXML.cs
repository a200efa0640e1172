using Infrastructure.Models;
using WMISettings.Models.Indicators;
using System.Xml.Serialization;

namespace LEDProfiles.Models.XML
{
    /// <summary>
    /// One entry of a power state indicator; not a SettingXML, so it is listed inside PowerStateXML
    /// rather than in ProfileXML's element types.
    /// </summary>
    [XmlType(TypeName = "PowerState")]
    public class PowerStateSettingXML
    {
        public POWER_STATE State { get; set; }
        public ColorXML Color { get; set; }
        public BLINKING_BEHAVIOR Behavior { get; set; }
        public double Frequency { get; set; }

        public PowerStateSettingXML()
        {

        }

        /// <summary>
        /// Creates a PowerStateSettingXML instance from the PowerStateSetting object.
        /// </summary>
        /// <param name="state">PowerStateSetting object.</param>
        public PowerStateSettingXML(PowerStateSetting state)
        {
            this.State = state.State;
            this.Color = new ColorXML(state.Color);
            this.Behavior = state.Behavior;

            // Frequency is stored only for blinking behaviour; otherwise it stays 0 and 0 is what
            // is read back.
            if(this.Behavior != BLINKING_BEHAVIOR.SOLID)
            {
                this.Frequency = state.Frequency;
            }
        }

        /// <summary>
        /// Creates a PowerStateSetting object from the serialized data and returns it.
        /// </summary>
        /// <returns>PowerStateSetting object with the settings saved in this object.</returns>
        public PowerStateSetting SettingFromXML()
        {
            // Color must be present; a state without it throws and the profile is dropped by the
            // caller's catch.
            return new PowerStateSetting(this.State, this.Color.ConvertToColor(), this.Behavior, this.Frequency);
        }
    }
}
