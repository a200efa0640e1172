/*
 * Code-behind for an OK dialog owned by the application's main window. The constructor sets the
 * title and the message text. Clicking OK sets DialogResult to true, which requires the window to
 * have been opened with ShowDialog, and then closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infrastructure.Style
{
    /// <summary>
    /// Interaction logic for MessageBox_OK.xaml
    /// </summary>
    public partial class MessageBox_OK : Window
    {
        #region Constructors etc.
        public MessageBox_OK(string NewTitle, string Text)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            Title = NewTitle;
            Message.Text = Text;
        }

        #endregion

        #region Event Handling

        // OK Button was clicked
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        #endregion
    }
}
