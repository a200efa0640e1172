using System.Windows.Controls;

namespace LEDControl.Views
{
    /// <summary>
    /// Shows the ColorPicker that is its DataContext.
    /// </summary>
    public partial class ColorPickerView : UserControl
    {
        public ColorPickerView()
        {
            InitializeComponent();
        }
    }
}
