/*
 * Contract for one LED setting. It exposes a read-only LED, color type, color option and
 * indicator, a settable color and apply flag, and an Initialize call.
 */
using System.Windows.Media;

using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Interfaces
{
    public interface ISetting
    {
        WMI_LED_TYPE LED { get; }
        WMI_LED_COLOR_TYPE ColorType { get; }
        COLOR_OPTION ColorOption { get; }
        WMI_LED_INDICATOR_OPTION Indicator { get; }
        bool ApplySetting { get; set; }

        void Initialize(WMI_LED_TYPE led, WMI_LED_COLOR_TYPE ColorType, bool CurrentSetting);

        Color Color { get; set; }
          
    }
}
