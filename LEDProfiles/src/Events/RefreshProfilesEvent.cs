/*
 * Payload-free Prism event that ProfilesManager publishes after it saves a new profile.
 */
using Prism.Events;

namespace LEDProfiles.Events
{
    public class RefreshProfilesEvent : PubSubEvent
    {
    }
}
