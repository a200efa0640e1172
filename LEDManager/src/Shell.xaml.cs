using System.Windows;
using Infrastructure.Events;
using LEDControl.Interfaces;
using Prism.Events;

namespace LEDManager
{
    /// <summary>
    /// The main window: the modules' regions, the disable-all toggle and reset to defaults.
    /// </summary>
    public partial class Shell : Window
    {
        private ICurrentSettings _currentSettings;
        private IEventAggregator _events;

        public Shell(ICurrentSettings currentSettings, IEventAggregator events)
        {
            _currentSettings = currentSettings;
            _events = events;
            InitializeComponent();
        }

        private void DisableAll_Checked(object sender, RoutedEventArgs e)
        {
            _currentSettings.DisableAll();
        }

        /// <summary>
        /// HadesCurrentSettings restores the lights it had before DisableAll.
        /// </summary>
        private void DisableAll_Unchecked(object sender, RoutedEventArgs e)
        {
            _events.GetEvent<DisableAllEvent>().Publish(false);
        }

        private void ResetDefaults_Click(object sender, RoutedEventArgs e)
        {
            _events.GetEvent<ResetDefaults>().Publish(true);
        }
    }
}
