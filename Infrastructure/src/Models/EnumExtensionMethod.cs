using System;
using System.ComponentModel;
using System.Reflection;

namespace Infrastructure.Models
{
    /// <summary>
    /// Reads a light's Description attribute through reflection.
    /// </summary>
    public static class EnumExtensionMethod
    {
        /// <summary>
        /// Returns the text of the Description attribute of the LED, or null if it has none
        /// </summary>
        public static string GetDescription(this WMI_LED_TYPE value)
        {
            Type EnumType = value.GetType();
            // A value with no named member gives a null name, so the method returns null.
            string Name = Enum.GetName(EnumType, value);

            if (Name != null)
            {
                FieldInfo Field = EnumType.GetField(Name);

                if (Field != null)
                {
                    DescriptionAttribute Attr = Attribute.GetCustomAttribute(Field, typeof(DescriptionAttribute)) as DescriptionAttribute;

                    if (Attr != null)
                        return Attr.Description;
                }
            }

            return null;
        }
    }
}
