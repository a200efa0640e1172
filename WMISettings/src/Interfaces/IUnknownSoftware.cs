using Infrastructure.Interfaces;

namespace WMISettings.Interfaces
{
    /// <summary>
    /// Light held by software other than this program; only the common setting members apply.
    /// </summary>
    public interface IUnknownSoftware : ISetting
    {
    }
}
