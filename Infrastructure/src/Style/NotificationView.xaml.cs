/*
 * Code-behind for a notification window owned by the main window. The constructor only places the
 * given text in Message.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infrastructure.Style
{
    /// <summary>
    /// Interaction logic for NotificationView.xaml
    /// </summary>
    public partial class NotificationView : Window
    {
        public NotificationView(string text)
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;

            Message.Text = text;
        }
    }
}
