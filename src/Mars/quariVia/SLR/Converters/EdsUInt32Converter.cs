/*
 * Converts 32-bit unsigned camera values: it reads them from a pointer, converts them to other
 * types through the standard UInt32Converter, and prepares values for writing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Mars.quariVia.SLR.Converters
{
    public class EdsUInt32Converter : EdsTypeConverter
    {
        /// <summary>
        /// Marshal.SizeOf of uint is 4, so Size is four bytes.
        /// </summary>
        public EdsUInt32Converter()
            : base(Marshal.SizeOf(typeof(uint)))
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(IntPtr) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A new UInt32Converter is created on each call.
            var converter = new UInt32Converter();
            return converter.ConvertTo(context, culture, value, destinationType);
        }

        internal override object ConvertToEds(object value)
        {
            // Values already of type uint or int pass through unchanged; anything else goes
            // through ConvertTo with uint as the target, which runs the most derived override.
            if (value is uint || value is int)
            {
                return value;
            }
            return base.ConvertTo(value, typeof(uint));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is IntPtr)
            {
                // Reads four bytes at the pointer and returns them as a boxed uint.
                return Marshal.PtrToStructure((IntPtr)value, typeof(uint));
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
