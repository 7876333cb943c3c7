/*
 * Carries what enumeration learned about one camera. That is the SDK list handle it came from, its
 * index in that list, its description as DisplayName, and the Reserved value GetCamera uses to
 * pick a model class.
 */
using System;

namespace Mars.quariVia.SLR
{
    public class CameraInfo : Common.Interfaces.ICameraInfo
    {
        private string internalName;

        /// <summary>
        /// Rejects a zero list handle; the index is stored without a range check.
        /// </summary>
        internal CameraInfo(IntPtr parentList, int index, EDSDK.EdsDeviceInfo deviceInfo)
        {
            if (parentList == IntPtr.Zero)
            {
                throw new ArgumentNullException("parentList");
            }

            this.ParentList = parentList;
            this.Index = index;
            this.DisplayName = deviceInfo.szDeviceDescription;
            this.Reserved = deviceInfo.reserved;
        }

        internal IntPtr ParentList { get; private set; }

        public int Index { get; private set; }

        internal uint Reserved { get; private set; }

        public string DisplayName { get; set; }

        public string InternalName
        {
            get
            {
                // Falls back to DisplayName until a value is set, and setting null restores the
                // fallback.
                return internalName ?? this.DisplayName;
            }

            set
            {
                internalName = value;
            }
        }

        public override string ToString()
        {
            return this.DisplayName;
        }
    }
}
