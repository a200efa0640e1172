/*
 * UserControl code-behind whose constructor runs no code at all.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infrastructure.Style
{
    public partial class Styles : UserControl
    {
        public Styles()
        {
            
        }
    }
}
