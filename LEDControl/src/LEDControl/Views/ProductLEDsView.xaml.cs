/*
 * Product lights view whose bindings all go to the view model passed to its constructor.
 */
using System.Windows.Controls;
using LEDControl.ViewModels;

namespace LEDControl.Views
{
    public partial class ProductLEDsView : UserControl
    {
        public ProductLEDsView(ProductLEDsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
