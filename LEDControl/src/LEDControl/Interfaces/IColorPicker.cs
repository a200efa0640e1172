using LEDControl.Models;
using System.Windows.Media;

namespace LEDControl.Interfaces
{
    /// <summary>
    /// The red, green, blue and hex values are held as strings, not numbers.
    /// </summary>
    public interface IColorPicker
    {
        string RedValue { get; set; }
        string GreenValue { get; set; }
        string BlueValue { get; set; }
        string HexValue { get; set; }
        LinearGradientBrush SliderColor { get; set; }
        double SliderValue { get; set; }

        void Initialize(COLOR_PICKER_ID ID, Color Color);
        void SetColor(Color NewColor);
    }
}
