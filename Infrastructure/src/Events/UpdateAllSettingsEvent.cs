/*
 * Prism event with no payload, so subscribers register a parameterless callback.
 */
using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class UpdateAllSettingsEvent: PubSubEvent
    { }
}
