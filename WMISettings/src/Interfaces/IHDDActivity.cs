/*
 * Extends ISetting with a read-write BASIC_BEHAVIOR and a method that seeds the color.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using System.Windows.Media;

namespace WMISettings.Interfaces
{
    public interface IHDDActivity : ISetting
    {
        BASIC_BEHAVIOR Behavior { get; set; }

        void InitializeColor(Color NewColor);
    }
}
