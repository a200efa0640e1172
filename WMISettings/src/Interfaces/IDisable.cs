using Infrastructure.Interfaces;

namespace WMISettings.Interfaces
{
    /// <summary>
    /// Disabled light; only the common setting members apply.
    /// </summary>
    public interface IDisable : ISetting
    {
    }
}
