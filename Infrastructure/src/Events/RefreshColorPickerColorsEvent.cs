using Prism.Events;

namespace Infrastructure.Events
{
    /// <summary>
    /// Published when refesh of one or more settings is required
    /// </summary>
    public class RefreshColorPickerColorsEvent : PubSubEvent
    { }
}
