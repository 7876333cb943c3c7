/*
 * GetCamera creates this model when the masked Reserved value is 0x80000281. It turns on
 * IsSupportPcHddCapacityAutoUiLock and white balance shift, with zoom steps of 40 by 70, a
 * narrower horizontal step than CameraK250.
 */
namespace Mars.quariVia.SLR.CameraControllers
{
    internal class CameraK281 : Camera
    {
        protected override bool IsSupportPcHddCapacityAutoUiLock
        {
            get
            {
                return true;
            }
        }

        public override int ZoomStepX
        {
            get
            {
                return 40;
            }
        }

        public override int ZoomStepY
        {
            get
            {
                return 70;
            }
        }

        public override bool IsSupportWhiteBalanceShift
        {
            get
            {
                return true;
            }
        }
    }
}
