/*
 * Starts and stops the EDSDK, lists the connected cameras and builds the Camera subclass for one
 * of them. CameraList asks the SDK for a camera list handle and reads each child's device info
 * into a CameraInfo. Each CameraInfo keeps that list handle and its index. GetCamera then turns a
 * CameraInfo's Reserved value into a model-specific Camera. Initialize and Terminate are static
 * and do not depend on any CameraController instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Mars.Common;
using Mars.Common.Interfaces;
using Mars.quariVia.SLR.CameraControllers;
using Mars.quariVia.SLR.Exceptions;

namespace Mars.quariVia.SLR
{
    public class CameraController : ICameraController<ICameraInfo>
    {
        public static void Initialize()
        {
            var e = EDSDK.EdsInitializeSDK();
            SE.Throw(e);
        }

        public static void Terminate()
        {
            var e = EDSDK.EdsTerminateSDK();
            SE.Throw(e);
        }

        /// <summary>
        /// Picks the class by XORing Reserved with a fixed mask and switching on the result; for
        /// example, a Reserved value that XORs to 0x80000250 yields a CameraK250. Any result not
        /// listed falls back to CameraK254, so a non-null argument always produces a Camera.
        /// </summary>
        public static Camera GetCamera(CameraInfo cameraInfo)
        {
            if (cameraInfo == null)
            {
                throw new ArgumentNullException("cameraInfo");
            }

            switch (0x31247E3Bu ^ cameraInfo.Reserved)
            {
                case 0x80000153: return new CameraK153();
                case 0x80000213: return new CameraK213();
                case 0x80000215: return new CameraK215();
                case 0x80000190: return new CameraK190();
                case 0x80000175: return new CameraK175();
                case 0x80000176: return new CameraK176();
                case 0x80000169: return new CameraK169();
                case 0x80000234: return new CameraK234();
                case 0x80000236: return new CameraK236();
                case 0x80000218: return new CameraK218();
                case 0x80000250: return new CameraK250();
                case 0x80000252: return new CameraK252();
                case 0x80000254: return new CameraK254();
                case 0x80000261: return new CameraK261();
                case 0x80000270: return new CameraK270();
                case 0x80000281: return new CameraK281();
                default: return new CameraK254();
            }
        }

        /// <summary>
        /// Each read queries the SDK again and returns a new list.
        /// </summary>
        public List<ICameraInfo> CameraList
        {
            get
            {
                IntPtr cameraList;
                var e = EDSDK.EdsGetCameraList(out cameraList);
                SE.Throw(e);
                try
                {
                    int count;
                    e = EDSDK.EdsGetChildCount(cameraList, out count);
                    SE.Throw(e);

                    var result = new List<ICameraInfo>(count);
                    // With no cameras the list handle is released here, because no CameraInfo will
                    // hold it.
                    if (count == 0)
                    {
                        EDSDK.EdsRelease(cameraList);
                        return result;
                    }

                    // Walks indices from last to first, so the result reverses the SDK's child
                    // order; with three cameras the list holds indices 2, 1, 0.
                    for (var i = count - 1; i >= 0; i--)
                    {
                        IntPtr camera;
                        e = EDSDK.EdsGetChildAtIndex(cameraList, i, out camera);
                        SE.Throw(e);
                        try
                        {
                            EDSDK.EdsDeviceInfo deviceInfo;
                            e = EDSDK.EdsGetDeviceInfo(camera, out deviceInfo);
                            SE.Throw(e);

                            // Stores the list handle and index, not the child handle, which the
                            // finally below releases right after its info is read.
                            var cameraInfo = new CameraInfo(cameraList, i, deviceInfo);

                            result.Add(cameraInfo);
                        }
                        finally
                        {
                            EDSDK.EdsRelease(camera);
                        }
                    }

                    // On success the list handle is not released; each CameraInfo carries it as
                    // ParentList.
                    return result;
                }
                catch
                {
                    // On any failure after the list was obtained, releases the list handle and
                    // then rethrows the original exception.
                    if (cameraList != IntPtr.Zero)
                    {
                        EDSDK.EdsRelease(cameraList);
                    }

                    throw;
                }
            }
        }
    }
}
