/*
 * Gives the tray program its icon, read from a resource embedded in the running assembly.
 */
using System.Drawing;
using System.Reflection;

namespace LEDTrayApp.Properties
{
    /// <summary>
    /// The tray program's embedded resources.
    /// </summary>
    internal static class Resources
    {
        internal static Icon skull_rgb_69E_icon
        {
            // Each get builds a new Icon from a new stream.
            get { return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("LEDTrayApp.skull_rgb_69E_icon.ico")); }
        }
    }
}
