/*
 * Prism event that passes a bool payload to subscribers; it declares nothing more.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class WMIPresentEvent : PubSubEvent<bool>
    {
    }
}
