/*
 * Converts between unsigned camera integers and values of one enum type, reading raw memory
 * through the uint path of its base class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Mars.quariVia.SLR.Controls;

namespace Mars.quariVia.SLR.Converters
{
    public class EdsEnumConverter : EdsUInt32Converter
    {
        private readonly Type type;
        private readonly EnumTypeConverter enumTypeConverter;

        public EdsEnumConverter(Type enumType)
        {
            type = enumType;
            enumTypeConverter = new EnumTypeConverter(enumType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A uint target is produced with Convert.ToUInt32; this is the path the base
            // ConvertToEds reaches for an enum value, since TypeConverter.ConvertTo(value, type)
            // dispatches to this override.
            if (destinationType == typeof(uint))
            {
                return Convert.ToUInt32(value);
            }
            else
            {
                // Every other target type goes to the EnumTypeConverter built for the same enum.
                return enumTypeConverter.ConvertTo(context, culture, value, destinationType);
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A pointer is first read as a uint by the base class; other inputs go straight to
            // Enum.ToObject.
            if (value is IntPtr)
            {
                value = base.ConvertFrom(context, culture, value);
            }
            var obj = Enum.ToObject(type, value);
            // Numbers that match no member of the enum yield null rather than an unnamed enum
            // value.
            if (!Enum.IsDefined(type, obj))
            {
                return null;
            }
            return obj;
        }
    }
}
