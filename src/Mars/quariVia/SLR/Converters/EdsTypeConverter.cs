/*
 * Base for the converters that read camera values from unmanaged memory; each one records the byte
 * size of its value and supplies ConvertToEds for the reverse direction.
 */
using System;
using System.ComponentModel;

namespace Mars.quariVia.SLR.Converters
{
    public abstract class EdsTypeConverter : TypeConverter
    {
        private readonly int size;

        protected EdsTypeConverter(int size)
        {
            // Zero or negative sizes are rejected when the converter is built.
            if (size <= 0)
            {
                throw new ArgumentException("size");
            }
            this.size = size;
        }

        /// <summary>
        /// Размер объекта в байтах
        /// </summary>
        internal int Size
        {
            get { return size; }
        }

        internal abstract object ConvertToEds(object value);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // IntPtr is accepted as a source in addition to the types TypeConverter itself
            // accepts.
            return sourceType == typeof(IntPtr) || base.CanConvertFrom(context, sourceType);
        }
    }
}
