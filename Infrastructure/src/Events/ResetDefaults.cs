/*
 * Prism event that passes a bool payload to subscribers; it has no body.
 */
using Prism.Events;
using Infrastructure.Models;



namespace Infrastructure.Events
{
    public class ResetDefaults : PubSubEvent<bool>
    {
    }
}
