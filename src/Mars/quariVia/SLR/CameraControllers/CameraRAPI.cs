/*
 * Holds the remaining model classes that GetCamera creates. Each overrides only the Camera members
 * on which its model differs and inherits the base defaults for the rest. Some models reuse
 * another model's settings by inheritance: CameraK153, CameraK175 and CameraK213 go through the
 * empty CameraRAPI, CameraK215 builds on CameraK169, CameraK218 on CameraK261, and CameraK252 and
 * CameraK254 on CameraK176.
 */
namespace Mars.quariVia.SLR.CameraControllers
{
    /// <summary>
    /// Adds nothing to Camera; it only gives the models derived from it a shared type.
    /// </summary>
    internal class CameraRAPI : Camera
    {
    }
    
    internal class CameraK153 : CameraRAPI
    {
    }

    internal class CameraK169 : Camera
    {
        public override bool IsSupportWhiteBalanceShift
        {
            get { return true; }
        }
    }

    internal class CameraK175 : CameraRAPI
    {
    }

    /// <summary>
    /// Public like CameraK254 but unlike the other models here. It is the base of CameraK252 and
    /// CameraK254, which keep its white balance shift support and replace its 70 by 66 zoom steps.
    /// </summary>
    public class CameraK176 : Camera
    {
        public override int ZoomStepX
        {
            get
            {
                return 70;
            }
        }

        public override int ZoomStepY
        {
            get
            {
                return 66;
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

    internal class CameraK190 : Camera
    {
        public override bool IsSupportWhiteBalanceShift
        {
            get { return true; }
        }
    }

    internal class CameraK213 : CameraRAPI
    {
    }

    /// <summary>
    /// Inherits white balance shift support from CameraK169 and only changes the zoom steps to 96
    /// by 120.
    /// </summary>
    internal class CameraK215 : CameraK169
    {
        public override int ZoomStepX
        {
            get
            {
                return 96;
            }
        }

        public override int ZoomStepY
        {
            get
            {
                return 120;
            }
        }
    }

    internal class CameraK261 : Camera
    {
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

    /// <summary>
    /// Keeps CameraK261's white balance shift support and replaces its 68 by 70 zoom steps with 80
    /// by 82.
    /// </summary>
    internal class CameraK218 : CameraK261
    {
        public override int ZoomStepX
        {
            get
            {
                return 80;
            }
        }

        public override int ZoomStepY
        {
            get
            {
                return 82;
            }
        }
    }

    internal class CameraK234 : Camera
    {
        public override bool IsSupportWhiteBalanceShift
        {
            get { return true; }
        }
    }

    internal class CameraK236 : Camera
    {
        public override bool IsSupportWhiteBalanceShift
        {
            get { return true; }
        }
    }

    internal class CameraK252 : CameraK176
    {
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
    }
    
    /// <summary>
    /// GetCamera also returns this class for any unlisted value, so an unrecognised device gets 200
    /// by 200 zoom steps plus CameraK176's white balance shift support.
    /// </summary>
    public class CameraK254 : CameraK176
    {
        public override int ZoomStepX
        {
            get
            {
                return 200;
            }
        }

        public override int ZoomStepY
        {
            get
            {
                return 200;
            }
        }
    }
}
