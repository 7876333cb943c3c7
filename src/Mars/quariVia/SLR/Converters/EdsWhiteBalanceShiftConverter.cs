/*
 * Converts a white balance shift between two ints in unmanaged memory and a WhiteBalanceShift
 * object holding AB and GM.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Mars.quariVia.SLR.Converters
{
    /// <summary>
    /// Преобразует значение смещения баланса белого в EDS-объект
    /// </summary>
    public class EdsWhiteBalanceShiftConverter : EdsIntArrayConverter
    {
        /// <summary>
        /// Eight bytes give two ints to the base array reader.
        /// </summary>
        public EdsWhiteBalanceShiftConverter()
            : base(8)
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var o = base.ConvertFrom(context, culture, value);
            var arr = o as int[];
            // Only a two-element array is wrapped, with the first int becoming AB and the second
            // GM; any other result is returned as it is.
            if (arr != null && arr.Length == 2)
            {
                return new WhiteBalanceShift { AB = arr[0], GM = arr[1] };
            }
            return o;
        }

        internal override object ConvertToEds(object value)
        {
            var wbShift = value as WhiteBalanceShift;

            if (wbShift == null)
            {
                throw new ArgumentException("value as WhiteBalanceShift == null");
            }

            // The array keeps the order used when reading, with AB first and GM second.
            return new[] { wbShift.AB, wbShift.GM };
        }
    }
}
