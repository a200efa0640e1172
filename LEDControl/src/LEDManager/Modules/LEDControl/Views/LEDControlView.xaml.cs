/*
 * Light control view whose bindings all go to the view model passed to its constructor.
 */
using System.Windows.Controls;
using LEDManager.Modules.LEDControl.ViewModels;

namespace LEDManager.Modules.LEDControl.Views
{
    public partial class LEDControlView : UserControl
    {
        public LEDControlView(LEDControlViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
