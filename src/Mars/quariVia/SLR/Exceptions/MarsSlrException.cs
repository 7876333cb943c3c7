/*
 * Wraps an error code from the camera SDK in an exception whose message is a localized text looked
 * up from the Resources class. The code-taking constructor chains to the message constructor with
 * the text from GetMessageByCode, then refuses two codes and stores the code in SlrError. The
 * other three public constructors pass a message or inner exception straight to MarsException and
 * leave SlrError at the enum's default. GetObjectData and the protected deserialization
 * constructor must stay paired: both use the key "SlrError" and a uint value, so the code survives
 * serialization. Codes without a named case still get a message that shows the raw number in
 * hexadecimal.
 */
using System;
using System.Resources;
using System.Runtime.Serialization;

using Mars.Common.Exeptions;
using Mars.quariVia.SLR.Properties;

namespace Mars.quariVia.SLR.Exceptions
{
    /// <summary>
    /// Default exception that can occur in EDSDK.dll
    /// </summary>
    [Serializable]
    public class MarsSlrException : MarsException
    {
        /// <summary>
        /// Error code that were obtained from SDK
        /// </summary>
        public SlrError SlrError { get; private set; }

        /// <summary>
        /// Constructor for general exceptions
        /// </summary>
        /// <param name="slrError">Error code that were obtained from SDK</param>
        public MarsSlrException(SlrError slrError) : this(GetMessageByCode(slrError))
        {
            // The this(...) chain runs first, so the message lookup and base construction are
            // already done when this check runs. For Ok or LastGenericErrorPlusOne the caller's
            // new expression throws ArgumentOutOfRangeException, and no MarsSlrException with
            // either code is ever produced by this constructor.
            if (slrError == SlrError.Ok || slrError == SlrError.LastGenericErrorPlusOne)
            {
                // The parameter name is a string literal, so renaming the parameter leaves this
                // text unchanged unless it is edited here too.
                throw new ArgumentOutOfRangeException("slrError");
            }
            // SlrError is set only on this path and by deserialization. Every other constructor
            // leaves it at the enum's default value.
            SlrError = slrError;
        }

        /// <summary>
        /// Default exception constructor
        /// </summary>
        public MarsSlrException()
        {
        }

        /// <summary>
        /// Constructor with exception message
        /// </summary>
        /// <param name="message">Message about generated exception</param>
        public MarsSlrException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor with exception message and another exception as base
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public MarsSlrException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor for deserialization
        /// </summary>
        protected MarsSlrException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key and the uint type must match what GetObjectData writes. A stream without
            // this entry makes GetUInt32 throw SerializationException. The value is cast back
            // without checking that it names an enum member, so an unnamed code round-trips as its
            // raw number.
            SlrError = (SlrError)info.GetUInt32("SlrError");
        }

        /// <summary>
        /// Writes the error code beside the base exception's data
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first so that Message, the inner exception and the stack trace
            // are kept. Names in a SerializationInfo must be unique, so the "SlrError" key must
            // not clash with a key the base classes add.
            base.GetObjectData(info, context);
            // Written as uint so that the deserialization constructor can read it back with
            // GetUInt32. For an instance built from a plain message, this writes the enum's
            // default value, because SlrError was never set.
            info.AddValue("SlrError", (uint)SlrError);
        }

        /// <summary>
        /// Method that gets translated message by quariVia.SLR.Exceptions.SlrError code
        /// </summary>
        private static string GetMessageByCode(SlrError slrError)
        {
            // Each named code returns its own Resources entry. C# rejects duplicate case labels,
            // so two SlrError members with the same numeric value could not both have a case here.
            // A code added to SlrError without a case here falls to the default branch and gets
            // the generic hex message rather than a compile error.
            switch (slrError)
            {
                // Only the code-taking constructor calls this method, and it throws for Ok right
                // after this returns. So the empty text never becomes the message of an instance
                // that callers receive.
                case SlrError.Ok:
                    return string.Empty;
                case SlrError.Unimplemented:
                    return Resources.EDS_ERR_UNIMPLEMENTED;
                case SlrError.InternalError:
                    return Resources.EDS_ERR_INTERNAL_ERROR;
                case SlrError.MemAllocFailed:
                    return Resources.EDS_ERR_MEM_ALLOC_FAILED;
                case SlrError.MemFreeFailed:
                    return Resources.EDS_ERR_MEM_FREE_FAILED;
                case SlrError.OperationCancelled:
                    return Resources.EDS_ERR_OPERATION_CANCELLED;
                case SlrError.IncompatibleVersion:
                    return Resources.EDS_ERR_INCOMPATIBLE_VERSION;
                case SlrError.NotSupported:
                    return Resources.EDS_ERR_NOT_SUPPORTED;
                case SlrError.UnexpectedException:
                    return Resources.EDS_ERR_UNEXPECTED_EXCEPTION;
                case SlrError.ProtectionViolation:
                    return Resources.EDS_ERR_PROTECTION_VIOLATION;
                case SlrError.MissingSubcomponent:
                    return Resources.EDS_ERR_MISSING_SUBCOMPONENT;
                case SlrError.SelectionUnavailable:
                    return Resources.EDS_ERR_SELECTION_UNAVAILABLE;

                // File-level codes. A missing entry here is not reported at compile time; such a
                // code just produces the hex text from the default branch.
                case SlrError.FileIoError:
                    return Resources.EDS_ERR_FILE_IO_ERROR;
                case SlrError.FileTooManyOpen:
                    return Resources.EDS_ERR_FILE_TOO_MANY_OPEN;
                case SlrError.FileNotFound:
                    return Resources.EDS_ERR_FILE_NOT_FOUND;
                case SlrError.FileOpenError:
                    return Resources.EDS_ERR_FILE_OPEN_ERROR;
                case SlrError.FileCloseError:
                    return Resources.EDS_ERR_FILE_CLOSE_ERROR;
                case SlrError.FileSeekError:
                    return Resources.EDS_ERR_FILE_SEEK_ERROR;
                case SlrError.FileTellError:
                    return Resources.EDS_ERR_FILE_TELL_ERROR;
                case SlrError.FileReadError:
                    return Resources.EDS_ERR_FILE_READ_ERROR;
                case SlrError.FileWriteError:
                    return Resources.EDS_ERR_FILE_WRITE_ERROR;
                case SlrError.FilePermissionError:
                    return Resources.EDS_ERR_FILE_PERMISSION_ERROR;
                case SlrError.FileDiskFullError:
                    return Resources.EDS_ERR_FILE_DISK_FULL_ERROR;
                case SlrError.FileAlreadyExists:
                    return Resources.EDS_ERR_FILE_ALREADY_EXISTS;
                case SlrError.FileFormatUnrecognized:
                    return Resources.EDS_ERR_FILE_FORMAT_UNRECOGNIZED;
                case SlrError.FileDataCorrupt:
                    return Resources.EDS_ERR_FILE_DATA_CORRUPT;
                case SlrError.FileNamingNa:
                    return Resources.EDS_ERR_FILE_NAMING_NA;

                // Directory codes follow the same one-code-to-one-resource pattern. The blank
                // lines only group the cases and have no effect on matching.
                case SlrError.DirNotFound:
                    return Resources.EDS_ERR_DIR_NOT_FOUND;
                case SlrError.DirIoError:
                    return Resources.EDS_ERR_DIR_IO_ERROR;
                case SlrError.DirEntryNotFound:
                    return Resources.EDS_ERR_DIR_ENTRY_NOT_FOUND;
                case SlrError.DirEntryExists:
                    return Resources.EDS_ERR_DIR_ENTRY_EXISTS;
                case SlrError.DirNotEmpty:
                    return Resources.EDS_ERR_DIR_NOT_EMPTY;

                // Property and parameter codes. The returned text is whatever the Resources
                // property yields when it is read, so the message is fixed when the exception is
                // constructed, not when it is displayed.
                case SlrError.PropertiesUnavailable:
                    return Resources.EDS_ERR_PROPERTIES_UNAVAILABLE;
                case SlrError.PropertiesMismatch:
                    return Resources.EDS_ERR_PROPERTIES_MISMATCH;
                case SlrError.PropertiesNotLoaded:
                    return Resources.EDS_ERR_PROPERTIES_NOT_LOADED;
                case SlrError.InvalidParameter:
                    return Resources.EDS_ERR_INVALID_PARAMETER;

                // Handle, pointer and device codes. A resource property must exist for each name
                // used here, or the project does not compile, so renaming a resource key requires
                // changing the matching case too.
                case SlrError.InvalidHandle:
                    return Resources.EDS_ERR_INVALID_HANDLE;
                case SlrError.InvalidPointer:
                    return Resources.EDS_ERR_INVALID_POINTER;
                case SlrError.InvalidIndex:
                    return Resources.EDS_ERR_INVALID_INDEX;
                case SlrError.InvalidLength:
                    return Resources.EDS_ERR_INVALID_LENGTH;
                case SlrError.InvalidFnPointer:
                    return Resources.EDS_ERR_INVALID_FN_POINTER;
                case SlrError.InvalidSortFn:
                    return Resources.EDS_ERR_INVALID_SORT_FN;
                case SlrError.DeviceNotFound:
                    return Resources.EDS_ERR_DEVICE_NOT_FOUND;
                case SlrError.DeviceBusy:
                    return Resources.EDS_ERR_DEVICE_BUSY;
                case SlrError.DeviceInvalid:
                    return Resources.EDS_ERR_DEVICE_INVALID;
                case SlrError.DeviceEmergency:
                    return Resources.EDS_ERR_DEVICE_EMERGENCY;
                case SlrError.DeviceMemoryFull:
                    return Resources.EDS_ERR_DEVICE_MEMORY_FULL;
                case SlrError.DeviceInternalError:
                    return Resources.EDS_ERR_DEVICE_INTERNAL_ERROR;
                case SlrError.DeviceInvalidParameter:
                    return Resources.EDS_ERR_DEVICE_INVALID_PARAMETER;
                case SlrError.DeviceNoDisk:
                    return Resources.EDS_ERR_DEVICE_NO_DISK;
                case SlrError.DeviceDiskError:
                    return Resources.EDS_ERR_DEVICE_DISK_ERROR;
                case SlrError.DeviceCfGateChanged:
                    return Resources.EDS_ERR_DEVICE_CF_GATE_CHANGED;
                case SlrError.DeviceDialChanged:
                    return Resources.EDS_ERR_DEVICE_DIAL_CHANGED;
                case SlrError.DeviceNotInstalled:
                    return Resources.EDS_ERR_DEVICE_NOT_INSTALLED;
                case SlrError.DeviceStayAwake:
                    return Resources.EDS_ERR_DEVICE_STAY_AWAK;
                case SlrError.DeviceNotReleased:
                    return Resources.EDS_ERR_DEVICE_NOT_RELEASED;

                // Stream codes. These are plain returns, so the order of the cases has no effect
                // on which text is chosen for a given code.
                case SlrError.StreamIoError:
                    return Resources.EDS_ERR_STREAM_IO_ERROR;
                case SlrError.StreamNotOpen:
                    return Resources.EDS_ERR_STREAM_NOT_OPEN;
                case SlrError.StreamAlreadyOpen:
                    return Resources.EDS_ERR_STREAM_ALREADY_OPEN;
                case SlrError.StreamOpenError:
                    return Resources.EDS_ERR_STREAM_OPEN_ERROR;
                case SlrError.StreamCloseError:
                    return Resources.EDS_ERR_STREAM_CLOSE_ERROR;
                case SlrError.StreamSeekError:
                    return Resources.EDS_ERR_STREAM_SEEK_ERROR;
                case SlrError.StreamTellError:
                    return Resources.EDS_ERR_STREAM_TELL_ERROR;
                case SlrError.StreamReadError:
                    return Resources.EDS_ERR_STREAM_READ_ERROR;
                case SlrError.StreamWriteError:
                    return Resources.EDS_ERR_STREAM_WRITE_ERROR;
                case SlrError.StreamPermissionError:
                    return Resources.EDS_ERR_STREAM_PERMISSION_ERROR;
                case SlrError.StreamCouldntBeginThread:
                    return Resources.EDS_ERR_STREAM_COULDNT_BEGIN_THREAD;
                case SlrError.StreamBadOptions:
                    return Resources.EDS_ERR_STREAM_BAD_OPTIONS;
                case SlrError.StreamEndOfStream:
                    return Resources.EDS_ERR_STREAM_END_OF_STREAM;

                // Communication codes; same mapping rule as above.
                case SlrError.CommPortIsInUse:
                    return Resources.EDS_ERR_COMM_PORT_IS_IN_USE;
                case SlrError.CommDisconnected:
                    return Resources.EDS_ERR_COMM_DISCONNECTED;
                case SlrError.CommDeviceIncompatible:
                    return Resources.EDS_ERR_COMM_DEVICE_INCOMPATIBLE;
                case SlrError.CommBufferFull:
                    return Resources.EDS_ERR_COMM_BUFFER_FULL;
                case SlrError.CommUsbBusErr:
                    return Resources.EDS_ERR_COMM_USB_BUS_ERR;

                // USB lock codes; same mapping rule as above.
                case SlrError.UsbDeviceLockError:
                    return Resources.EDS_ERR_USB_DEVICE_LOCK_ERROR;
                case SlrError.UsbDeviceUnlockError:
                    return Resources.EDS_ERR_USB_DEVICE_UNLOCK_ERROR;

                // From here on the cases have no blank-line grouping, but each one still maps
                // exactly one enum member to one resource text.
                case SlrError.StiUnknownError:
                    return Resources.EDS_ERR_STI_UNKNOWN_ERROR;
                case SlrError.StiInternalError:
                    return Resources.EDS_ERR_STI_INTERNAL_ERROR;
                case SlrError.StiDeviceCreateError:
                    return Resources.EDS_ERR_STI_DEVICE_CREATE_ERROR;
                case SlrError.StiDeviceReleaseError:
                    return Resources.EDS_ERR_STI_DEVICE_RELEASE_ERROR;
                case SlrError.DeviceNotLaunched:
                    return Resources.EDS_ERR_DEVICE_NOT_LAUNCHED;
                case SlrError.EnumNa:
                    return Resources.EDS_ERR_ENUM_NA;
                case SlrError.InvalidFnCall:
                    return Resources.EDS_ERR_INVALID_FN_CALL;
                case SlrError.HandleNotFound:
                    return Resources.EDS_ERR_HANDLE_NOT_FOUND;
                case SlrError.InvalidId:
                    return Resources.EDS_ERR_INVALID_ID;
                case SlrError.WaitTimeoutError:
                    return Resources.EDS_ERR_WAIT_TIMEOUT_ERROR;
                // This code has its own text even though the constructor refuses it. As with Ok,
                // the text is computed and then discarded when the constructor throws.
                case SlrError.LastGenericErrorPlusOne:
                    return Resources.EDS_ERR_LAST_GENERIC_ERROR_PLUS_ONE;
                case SlrError.SessionNotOpen:
                    return Resources.EDS_ERR_SESSION_NOT_OPEN;
                case SlrError.InvalidTransactionid:
                    return Resources.EDS_ERR_INVALID_TRANSACTIONID;
                case SlrError.IncompleteTransfer:
                    return Resources.EDS_ERR_INCOMPLETE_TRANSFER;
                case SlrError.InvalidStrageid:
                    return Resources.EDS_ERR_INVALID_STRAGEID;
                case SlrError.DevicepropNotSupported:
                    return Resources.EDS_ERR_DEVICEPROP_NOT_SUPPORTED;
                case SlrError.InvalidObjectformatcode:
                    return Resources.EDS_ERR_INVALID_OBJECTFORMATCODE;
                case SlrError.SelfTestFailed:
                    return Resources.EDS_ERR_SELF_TEST_FAILED;
                case SlrError.PartialDeletion:
                    return Resources.EDS_ERR_PARTIAL_DELETION;
                case SlrError.SpecificationByFormatUnsupported:
                    return Resources.EDS_ERR_SPECIFICATION_BY_FORMAT_UNSUPPORTED;
                case SlrError.NoValidObjectinfo:
                    return Resources.EDS_ERR_NO_VALID_OBJECTINFO;
                case SlrError.InvalidCodeFormat:
                    return Resources.EDS_ERR_INVALID_CODE_FORMAT;
                case SlrError.UnknownVenderCode:
                    return Resources.EDS_ERR_UNKNOWN_VENDER_CODE;
                case SlrError.CaptureAlreadyTerminated:
                    return Resources.EDS_ERR_CAPTURE_ALREADY_TERMINATED;
                case SlrError.InvalidParentObject:
                    return Resources.EDS_ERR_INVALID_PARENTOBJECT;
                case SlrError.InvalidDevicePropFormat:
                    return Resources.EDS_ERR_INVALID_DEVICEPROP_FORMAT;
                case SlrError.InvalidDevicePropValue:
                    return Resources.EDS_ERR_INVALID_DEVICEPROP_VALUE;
                case SlrError.SessionAlreadyOpen:
                    return Resources.EDS_ERR_SESSION_ALREADY_OPEN;
                case SlrError.TransactionCancelled:
                    return Resources.EDS_ERR_TRANSACTION_CANCELLED;
                case SlrError.SpecificationOfDestinationUnsupported:
                    return Resources.EDS_ERR_SPECIFICATION_OF_DESTINATION_UNSUPPORTED;
                case SlrError.UnknownCommand:
                    return Resources.EDS_ERR_UNKNOWN_COMMAND;
                case SlrError.TakePictureAfNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_AF_NG;
                case SlrError.TakePictureReserved:
                    return Resources.EDS_ERR_TAKE_PICTURE_RESERVED;
                case SlrError.TakePictureMirrorUpNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_MIRROR_UP_NG;
                case SlrError.TakePictureSensorCleaningNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_SENSOR_CLEANING_NG;
                case SlrError.TakePictureSilenceNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_SILENCE_NG;
                case SlrError.TakePictureNoCardNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_NO_CARD_NG;
                case SlrError.TakePictureCardNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_CARD_NG;
                case SlrError.TakePictureCardProtectNg:
                    return Resources.EDS_ERR_TAKE_PICTURE_CARD_PROTECT_NG;

                // The final named group. Any code after this that has no case reaches the default
                // branch below.
                case SlrError.OperationRefused:
                    return Resources.EDS_ERR_OPERATION_REFUSED;
                case SlrError.LensCoverClose:
                    return Resources.EDS_ERR_LENS_COVER_CLOSE;
                case SlrError.LowBattery:
                    return Resources.EDS_ERR_LOW_BATTERY;
                case SlrError.ObjectNotready:
                    return Resources.EDS_ERR_OBJECT_NOTREADY;
                default:
                    // The code is converted to uint and written in uppercase hex with no prefix or
                    // padding, then substituted into the SlrErrorUnknown format. For example, a
                    // value of 171 becomes "AB" and 4096 becomes "1000". The resource must hold a
                    // valid composite format, or string.Format throws FormatException while the
                    // exception is being built.
                    return string.Format(Resources.SlrErrorUnknown, ((uint) slrError).ToString("X"));
            }
        }
    }
}
