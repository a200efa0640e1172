/*
 * Extends ISetting with only a method that seeds the color.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using System.Windows.Media;

namespace WMISettings.Interfaces
{
    public interface IWiFiActivity : ISetting
    {
        void InitializeColor(Color NewColor);
    }
}
