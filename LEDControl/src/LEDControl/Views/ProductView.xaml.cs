/*
 * Product view that binds to its view model and turns the mouse entering or leaving a light into a
 * MouseHover command call carrying that light's tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDControl.ViewModels;

namespace LEDControl.Views
{
    public partial class ProductView : UserControl
    {
        /// <summary>
        /// The hover handler casts DataContext, so it relies on this constructor having set a
        /// ProductViewModel.
        /// </summary>
        public ProductView(ProductViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// Entering a light sends "Light_True" to MouseHover, leaving it "Light_False".
        /// </summary>
        private void Light_MouseHover(object sender, MouseEventArgs e)
        {
            ((ProductViewModel)DataContext).MouseHover.Execute(((FrameworkElement)sender).Tag + (e.RoutedEvent == MouseEnterEvent ? "_True" : "_False"));
        }
    }
}
