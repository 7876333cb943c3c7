/*
 * Reads camera strings from unmanaged memory and turns values back into strings for writing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Mars.quariVia.SLR.Converters
{
    /// <summary>
    /// Конвертер для свойств типа string с массивом ANSI-символов фиксированной длины
    /// </summary>
    public class EdsStringConverter : EdsTypeConverter
    {
        public EdsStringConverter(int size)
            : base(size)
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is IntPtr)
            {
                // PtrToStringAnsi reads up to the first zero byte, so the Size passed to the
                // constructor plays no part in reading.
                return Marshal.PtrToStringAnsi((IntPtr)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        internal override object ConvertToEds(object value)
        {
            // With the default TypeConverter logic, ConvertToString gives an empty string for null
            // and the result of ToString otherwise.
            return ConvertToString(value);
        }
    }
}
