using System.Collections.Generic;

namespace LEDControl.Interfaces
{
    /// <summary>
    /// The Hades implementation builds a new list and new setting objects on every call.
    /// </summary>
    public interface IDefaultSettings
    {
        List<Infrastructure.Interfaces.ISetting> GetDefaultSettings();
    }
}
