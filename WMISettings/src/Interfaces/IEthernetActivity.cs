/*
 * Extends ISetting with a read-write ETHERNET_OPTION and a method that seeds the color.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using System.Windows.Media;

namespace WMISettings.Interfaces
{
    public interface IEthernetActivity : ISetting
    {
        ETHERNET_OPTION EthernetOption { get; set; }

        void InitializeColor(Color NewColor);
    }
}
