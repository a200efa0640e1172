/*
 * Prism event with no payload, so subscribers register a parameterless callback.
 */
using Prism.Events;

namespace Infrastructure.Events
{
    public class NewLEDColorPickerEvent : PubSubEvent{ }
}
