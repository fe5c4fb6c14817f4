using System;
using System.ComponentModel;
using System.Reflection;

namespace Brimerel.GCMS.ExtensionMethods
{
    /// <summary>
    /// Display texts of enum values.
    /// </summary>
    public static class EnumEx
    {
        /// <summary>
        /// The [Description] of the value's member, or its name where it has none.
        /// </summary>
        public static string ToStringMsg(this Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (field != null)
            {
                var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (attribute != null)
                    return attribute.Description;
            }
            return name;
        }
    }
}
