/*
 * Prism event that passes a string payload to subscribers; it adds no members.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class LoggingEvent : PubSubEvent<string>
    { }
}
