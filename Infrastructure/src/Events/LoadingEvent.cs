/*
 * Prism event that passes a bool payload to subscribers; it declares nothing further.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class LoadingEvent : PubSubEvent<bool>
    { }
}
