/*
 * Prism event carrying a nullable WMI_LED_TYPE, so subscribers must handle null.
 */
using Infrastructure.Models;
using Prism.Events;

namespace Infrastructure.Events
{
    public class UnknownSoftwareControlFound : PubSubEvent<WMI_LED_TYPE?>
    { }
}
