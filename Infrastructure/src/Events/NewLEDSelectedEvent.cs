/*
 * Prism event whose subscribers receive a WMI_LED_TYPE value; it adds no members.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class NewLEDSelectedEvent : PubSubEvent<WMI_LED_TYPE>
    { }
}
