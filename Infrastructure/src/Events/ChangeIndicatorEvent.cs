/*
 * Prism event whose subscribers receive a WMI_LED_INDICATOR_OPTION value; it adds no members.
 */
using Prism.Events;
using Infrastructure.Models;



namespace Infrastructure.Events
{
    public class ChangeIndicatorEvent : PubSubEvent<WMI_LED_INDICATOR_OPTION>
    {
    }
}
