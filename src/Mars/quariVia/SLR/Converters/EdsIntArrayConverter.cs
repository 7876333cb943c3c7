/*
 * Base for converters whose camera value is a block of 32-bit integers read from unmanaged memory.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Mars.quariVia.SLR.Converters
{
    /// <summary>
    /// Конвертер для свойств, хранящих значение в виде массива из целых чисел
    /// </summary>
    public abstract class EdsIntArrayConverter : EdsTypeConverter
    {
        protected EdsIntArrayConverter(int size)
            : base(size)
        {
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            if (value is IntPtr)
            {
                // Size is in bytes and each int takes four, so a size of 8 reads two ints; a
                // remainder under four bytes is not copied.
                var intSize = Size / 4;
                var buffer = new int[intSize];
                Marshal.Copy((IntPtr)value, buffer, 0, intSize);
                return buffer;
            }

            // Inputs that are not pointers use standard TypeConverter conversion.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
