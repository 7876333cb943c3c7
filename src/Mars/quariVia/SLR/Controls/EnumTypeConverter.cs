/*
 * Converts values of one enum type to and from display text. ConvertTo finds the public static
 * field whose value equals the given value and returns its display text. ConvertFrom finds the
 * field whose display text equals the given string and returns its value. Anything without a match
 * falls through to EnumConverter, including non-string input, other target types and null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Mars.quariVia.SLR.Controls
{
    /// <summary>
    /// Shows each enum member by its EnumDisplayName text and reads that text back; members
    /// without the attribute keep their name.
    /// </summary>
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type type) : base(type)
        {
        }

        private FieldInfo[] Fields
        {
            get { return EnumType.GetFields(BindingFlags.Public | BindingFlags.Static); }
        }

        private static string DisplayName(FieldInfo field)
        {
            var attribute = (EnumDisplayNameAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDisplayNameAttribute));
            return attribute != null ? attribute.DisplayName : field.Name;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                // Boxed field values are compared with Equals, so when two members share a number,
                // the text of the first declared member is shown.
                var field = Fields.FirstOrDefault(f => Equals(f.GetValue(null), value));
                if (field != null)
                {
                    return DisplayName(field);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                // The comparison is exact, so it is case-sensitive and ignores culture; when two
                // members show the same text, the first declared member wins.
                var field = Fields.FirstOrDefault(f => DisplayName(f) == text);
                if (field != null)
                {
                    return field.GetValue(null);
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
