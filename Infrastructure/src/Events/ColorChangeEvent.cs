/*
 * Prism event whose subscribers receive a WPF Color value; it adds no members.
 */
using System.Windows.Media;

using Prism.Events;
using Infrastructure.Models;

namespace Infrastructure.Events
{
    public class ColorChangeEvent : PubSubEvent<Color>
    {
    }
}
