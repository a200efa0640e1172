/*
 * Extends ISetting with per-POWER_STATE accessors for blinking behavior, frequency and color, plus
 * a list of PowerStateSetting entries.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using System.Collections.Generic;
using System.Windows.Media;
using WMISettings.Models.Indicators;

namespace WMISettings.Interfaces
{
    public interface IPowerState : ISetting
    {
        void SetBehavior(POWER_STATE state, BLINKING_BEHAVIOR behavior);

        BLINKING_BEHAVIOR GetBehavior(POWER_STATE state);

        void SetFrequency(POWER_STATE state, double frequency);

        double GetFrequency(POWER_STATE state);

        Color GetColor(POWER_STATE state);
        /// <summary>
        /// Unlike the other setters, this one returns a bool result.
        /// </summary>
        bool SetColor(POWER_STATE state, Color color);

        void InitializeColor(Color NewColor);
        List<PowerStateSetting> States { get; set; }
    }
}
