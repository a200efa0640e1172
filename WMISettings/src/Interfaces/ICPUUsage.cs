/*
 * Extends ISetting with a read-write COLOR_OPTION and a method that seeds the color.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using System.Windows.Media;

namespace WMISettings.Interfaces
{
    public interface ICPUUsage : ISetting
    {
        COLOR_OPTION ColorOption { get; set; }

        void InitializeColor(Color NewColor);
    }
}
