using System.Windows;

namespace LEDProfiles.Views
{
    /// <summary>
    /// Modal dialog asking for a profile name; ShowDialog returns true only when OK is pressed.
    /// </summary>
    public partial class EditProfileNameView : Window
    {
        public EditProfileNameView(string message, string name)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            Message.Text = message;
            ProfileName.Text = name;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
