/*
 * Prism event whose subscribers receive an ISetting instance; it adds no members.
 */
using Infrastructure.Interfaces;
using Prism.Events;

namespace Infrastructure.Events
{
    public class UpdateSettingEvent : PubSubEvent<ISetting>
    { }
}
