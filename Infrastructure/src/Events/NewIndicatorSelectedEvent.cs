/*
 * Prism event whose subscribers receive a WMI_LED_INDICATOR_OPTION value; it declares nothing
 * further.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class NewIndicatorSelectedEvent : PubSubEvent<WMI_LED_INDICATOR_OPTION>
    { }
}
