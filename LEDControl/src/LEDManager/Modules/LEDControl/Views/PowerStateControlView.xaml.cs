/*
 * Code-behind for the power-state panel: the injected view model becomes the DataContext, and both
 * event handlers cast it back to hand UI events to its settings and commands.
 */
using System.Windows;
using System.Windows.Controls;
using Infrastructure.Models;
using LEDManager.Modules.LEDControl.ViewModels;

namespace LEDManager.Modules.LEDControl.Views
{
    public partial class PowerStateControlView : UserControl
    {
        public PowerStateControlView(PowerStateControlViewModel viewModel)
        {
            InitializeComponent();
            // The handlers below cast DataContext straight to this view model, so it must stay
            // this type.
            DataContext = viewModel;
        }

        /// <summary>
        /// A picker's colour goes to SelectedPowerState, so working in a state's controls selects that state first.
        /// </summary>
        private void State_Working(object sender, RoutedEventArgs e)
        {
            ((PowerStateControlViewModel)DataContext).SettingOptions.SelectedPowerState = (POWER_STATE)((FrameworkElement)sender).Tag;
        }

        /// <summary>
        /// One handler can serve several frequency boxes, since each passes its own Tag to the
        /// command as the parameter.
        /// </summary>
        private void Frequency_LostFocus(object sender, RoutedEventArgs e)
        {
            ((PowerStateControlViewModel)DataContext).FrequencyLostFocus.Execute(((FrameworkElement)sender).Tag);
        }
    }
}
