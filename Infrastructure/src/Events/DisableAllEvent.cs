/*
 * Prism event that passes a bool payload to subscribers; it adds no members.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class DisableAllEvent : PubSubEvent<bool>
    { }
}
