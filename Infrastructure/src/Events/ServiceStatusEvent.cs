/*
 * Prism event that passes a bool payload to subscribers; its body is empty.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class ServiceStatusEvent : PubSubEvent<bool>
    {

    }
}
