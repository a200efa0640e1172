/*
 * Light list view whose bindings all go to the view model passed to its constructor.
 */
using System.Windows.Controls;
using LEDControl.ViewModels;

namespace LEDControl.Views
{
    public partial class LEDListView : UserControl
    {
        public LEDListView(LEDListViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
