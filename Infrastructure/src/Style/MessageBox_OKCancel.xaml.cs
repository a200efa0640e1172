/*
 * Code-behind for an OK/Cancel dialog owned by the application's main window, with its title and
 * message set in the constructor. OK sets DialogResult to true and Cancel sets it to false. The
 * caller reads that value from ShowDialog, which is required for DialogResult to be set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infrastructure.Style
{
    /// <summary>
    /// Interaction logic for MessageBox_OKCancel.xaml
    /// </summary>
    public partial class MessageBox_OKCancel : Window
    {
        #region Constructors etc.
        public MessageBox_OKCancel(string NewTitle, string Text)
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

        // Cancel Button was clicked
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // An explicit false lets callers tell a Cancel click apart from OK.
            DialogResult = false;
            Close();
        }
        #endregion

    }
}
