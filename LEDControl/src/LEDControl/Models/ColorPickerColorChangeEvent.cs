using Prism.Events;
using LEDControl.Interfaces;

namespace LEDControl.Models
{
    /// <summary>
    /// Published when the color of a color picker changes. Carries the ID of the color picker.
    /// </summary>
    public class ColorPickerColorChangeEvent : PubSubEvent<COLOR_PICKER_ID>
    {
    }
}
