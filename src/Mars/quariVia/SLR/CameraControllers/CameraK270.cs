/*
 * GetCamera creates this model when the masked Reserved value is 0x80000270. It has the same
 * settings as CameraK250: IsSupportPcHddCapacityAutoUiLock, white balance shift and 68 by 70 zoom
 * steps.
 */
namespace Mars.quariVia.SLR.CameraControllers
{
    internal class CameraK270 : Camera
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
                return 68;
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
