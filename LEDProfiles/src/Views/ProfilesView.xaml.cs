/*
 * Profiles tab view whose bindings all go to the view model passed to its constructor.
 */
using System.Windows.Controls;
using LEDProfiles.ViewModels;

namespace LEDProfiles.Views
{
    public partial class ProfilesView : UserControl
    {
        public ProfilesView(ProfilesViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
