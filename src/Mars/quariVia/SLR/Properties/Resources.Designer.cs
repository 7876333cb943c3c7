namespace Mars.quariVia.SLR.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mars.quariVia.SLR.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AeModeADep {
            get {
                return ResourceManager.GetString("AeModeADep", resourceCulture);
            }
        }
        
        internal static string AeModeAuto {
            get {
                return ResourceManager.GetString("AeModeAuto", resourceCulture);
            }
        }
        
        internal static string AeModeAv {
            get {
                return ResourceManager.GetString("AeModeAv", resourceCulture);
            }
        }
        
        internal static string AeModeBulb {
            get {
                return ResourceManager.GetString("AeModeBulb", resourceCulture);
            }
        }
        
        internal static string AeModeCA {
            get {
                return ResourceManager.GetString("AeModeCA", resourceCulture);
            }
        }
        
        internal static string AeModeCreativeAuto {
            get {
                return ResourceManager.GetString("AeModeCreativeAuto", resourceCulture);
            }
        }
        
        internal static string AeModeDep {
            get {
                return ResourceManager.GetString("AeModeDep", resourceCulture);
            }
        }
        
        internal static string AeModeLandscape {
            get {
                return ResourceManager.GetString("AeModeLandscape", resourceCulture);
            }
        }
        
        internal static string AeModeM {
            get {
                return ResourceManager.GetString("AeModeM", resourceCulture);
            }
        }
        
        internal static string AeModeMacro {
            get {
                return ResourceManager.GetString("AeModeMacro", resourceCulture);
            }
        }
        
        internal static string AeModeNightPortrait {
            get {
                return ResourceManager.GetString("AeModeNightPortrait", resourceCulture);
            }
        }
        
        internal static string AeModeNoFlash {
            get {
                return ResourceManager.GetString("AeModeNoFlash", resourceCulture);
            }
        }
        
        internal static string AeModeP {
            get {
                return ResourceManager.GetString("AeModeP", resourceCulture);
            }
        }
        
        internal static string AeModePortrait {
            get {
                return ResourceManager.GetString("AeModePortrait", resourceCulture);
            }
        }
        
        internal static string AeModeSport {
            get {
                return ResourceManager.GetString("AeModeSport", resourceCulture);
            }
        }
        
        internal static string AeModeTv {
            get {
                return ResourceManager.GetString("AeModeTv", resourceCulture);
            }
        }
        
        internal static string AfModeAiFocus {
            get {
                return ResourceManager.GetString("AfModeAiFocus", resourceCulture);
            }
        }
        
        internal static string AfModeAiServo {
            get {
                return ResourceManager.GetString("AfModeAiServo", resourceCulture);
            }
        }
        
        internal static string AfModeManual {
            get {
                return ResourceManager.GetString("AfModeManual", resourceCulture);
            }
        }
        
        internal static string AfModeOneShoot {
            get {
                return ResourceManager.GetString("AfModeOneShoot", resourceCulture);
            }
        }
        
        internal static string Camera_CommunicationError {
            get {
                return ResourceManager.GetString("Camera_CommunicationError", resourceCulture);
            }
        }
        
        internal static string CameraNotInit {
            get {
                return ResourceManager.GetString("CameraNotInit", resourceCulture);
            }
        }
        
        internal static string DriveModeContinuous {
            get {
                return ResourceManager.GetString("DriveModeContinuous", resourceCulture);
            }
        }
        
        internal static string DriveModeHighSpeedCont {
            get {
                return ResourceManager.GetString("DriveModeHighSpeedCont", resourceCulture);
            }
        }
        
        internal static string DriveModeLowSpeedCont {
            get {
                return ResourceManager.GetString("DriveModeLowSpeedCont", resourceCulture);
            }
        }
        
        internal static string DriveModeSilent {
            get {
                return ResourceManager.GetString("DriveModeSilent", resourceCulture);
            }
        }
        
        internal static string DriveModeSingleFrame {
            get {
                return ResourceManager.GetString("DriveModeSingleFrame", resourceCulture);
            }
        }
        
        internal static string DriveModeTimer10 {
            get {
                return ResourceManager.GetString("DriveModeTimer10", resourceCulture);
            }
        }
        
        internal static string DriveModeTimer10Cont {
            get {
                return ResourceManager.GetString("DriveModeTimer10Cont", resourceCulture);
            }
        }
        
        internal static string DriveModeTimer2 {
            get {
                return ResourceManager.GetString("DriveModeTimer2", resourceCulture);
            }
        }
        
        internal static string DriveModeVideo {
            get {
                return ResourceManager.GetString("DriveModeVideo", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_CAPTURE_ALREADY_TERMINATED {
            get {
                return ResourceManager.GetString("EDS_ERR_CAPTURE_ALREADY_TERMINATED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_COMM_BUFFER_FULL {
            get {
                return ResourceManager.GetString("EDS_ERR_COMM_BUFFER_FULL", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_COMM_DEVICE_INCOMPATIBLE {
            get {
                return ResourceManager.GetString("EDS_ERR_COMM_DEVICE_INCOMPATIBLE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_COMM_DISCONNECTED {
            get {
                return ResourceManager.GetString("EDS_ERR_COMM_DISCONNECTED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_COMM_PORT_IS_IN_USE {
            get {
                return ResourceManager.GetString("EDS_ERR_COMM_PORT_IS_IN_USE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_COMM_USB_BUS_ERR {
            get {
                return ResourceManager.GetString("EDS_ERR_COMM_USB_BUS_ERR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_BUSY {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_BUSY", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_CF_GATE_CHANGED {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_CF_GATE_CHANGED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_DIAL_CHANGED {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_DIAL_CHANGED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_DISK_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_DISK_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_EMERGENCY {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_EMERGENCY", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_INVALID {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_INVALID", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_INVALID_PARAMETER {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_INVALID_PARAMETER", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_MEMORY_FULL {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_MEMORY_FULL", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_NO_DISK {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_NO_DISK", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_NOT_FOUND {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_NOT_INSTALLED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_NOT_LAUNCHED {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_NOT_LAUNCHED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_NOT_RELEASED {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_NOT_RELEASED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICE_STAY_AWAK {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICE_STAY_AWAK", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DEVICEPROP_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("EDS_ERR_DEVICEPROP_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DIR_ENTRY_EXISTS {
            get {
                return ResourceManager.GetString("EDS_ERR_DIR_ENTRY_EXISTS", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DIR_ENTRY_NOT_FOUND {
            get {
                return ResourceManager.GetString("EDS_ERR_DIR_ENTRY_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DIR_IO_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_DIR_IO_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DIR_NOT_EMPTY {
            get {
                return ResourceManager.GetString("EDS_ERR_DIR_NOT_EMPTY", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_DIR_NOT_FOUND {
            get {
                return ResourceManager.GetString("EDS_ERR_DIR_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_ENUM_NA {
            get {
                return ResourceManager.GetString("EDS_ERR_ENUM_NA", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_CLOSE_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_CLOSE_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_DATA_CORRUPT {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_DATA_CORRUPT", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_DISK_FULL_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_DISK_FULL_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_FORMAT_UNRECOGNIZED {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_FORMAT_UNRECOGNIZED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_IO_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_IO_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_NAMING_NA {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_NAMING_NA", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_OPEN_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_PERMISSION_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_PERMISSION_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_READ_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_READ_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_SEEK_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_SEEK_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_TELL_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_TELL_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_TOO_MANY_OPEN {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_TOO_MANY_OPEN", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_FILE_WRITE_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_FILE_WRITE_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_HANDLE_NOT_FOUND {
            get {
                return ResourceManager.GetString("EDS_ERR_HANDLE_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INCOMPATIBLE_VERSION {
            get {
                return ResourceManager.GetString("EDS_ERR_INCOMPATIBLE_VERSION", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INCOMPLETE_TRANSFER {
            get {
                return ResourceManager.GetString("EDS_ERR_INCOMPLETE_TRANSFER", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_CODE_FORMAT {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_CODE_FORMAT", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_DEVICEPROP_FORMAT {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_DEVICEPROP_FORMAT", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_DEVICEPROP_VALUE {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_DEVICEPROP_VALUE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_FN_CALL {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_FN_CALL", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_FN_POINTER {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_FN_POINTER", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_HANDLE {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_HANDLE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_ID {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_ID", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_INDEX {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_INDEX", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_LENGTH {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_LENGTH", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_OBJECTFORMATCODE {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_OBJECTFORMATCODE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_PARAMETER {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_PARAMETER", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_PARENTOBJECT {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_PARENTOBJECT", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_POINTER {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_POINTER", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_SORT_FN {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_SORT_FN", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_STRAGEID {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_STRAGEID", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_INVALID_TRANSACTIONID {
            get {
                return ResourceManager.GetString("EDS_ERR_INVALID_TRANSACTIONID", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_LAST_GENERIC_ERROR_PLUS_ONE {
            get {
                return ResourceManager.GetString("EDS_ERR_LAST_GENERIC_ERROR_PLUS_ONE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_LENS_COVER_CLOSE {
            get {
                return ResourceManager.GetString("EDS_ERR_LENS_COVER_CLOSE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_LOW_BATTERY {
            get {
                return ResourceManager.GetString("EDS_ERR_LOW_BATTERY", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_MEM_ALLOC_FAILED {
            get {
                return ResourceManager.GetString("EDS_ERR_MEM_ALLOC_FAILED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_MEM_FREE_FAILED {
            get {
                return ResourceManager.GetString("EDS_ERR_MEM_FREE_FAILED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_MISSING_SUBCOMPONENT {
            get {
                return ResourceManager.GetString("EDS_ERR_MISSING_SUBCOMPONENT", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_NO_VALID_OBJECTINFO {
            get {
                return ResourceManager.GetString("EDS_ERR_NO_VALID_OBJECTINFO", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("EDS_ERR_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_OBJECT_NOTREADY {
            get {
                return ResourceManager.GetString("EDS_ERR_OBJECT_NOTREADY", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_OPERATION_CANCELLED {
            get {
                return ResourceManager.GetString("EDS_ERR_OPERATION_CANCELLED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_OPERATION_REFUSED {
            get {
                return ResourceManager.GetString("EDS_ERR_OPERATION_REFUSED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_PARTIAL_DELETION {
            get {
                return ResourceManager.GetString("EDS_ERR_PARTIAL_DELETION", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_PROPERTIES_MISMATCH {
            get {
                return ResourceManager.GetString("EDS_ERR_PROPERTIES_MISMATCH", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_PROPERTIES_NOT_LOADED {
            get {
                return ResourceManager.GetString("EDS_ERR_PROPERTIES_NOT_LOADED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_PROPERTIES_UNAVAILABLE {
            get {
                return ResourceManager.GetString("EDS_ERR_PROPERTIES_UNAVAILABLE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_PROTECTION_VIOLATION {
            get {
                return ResourceManager.GetString("EDS_ERR_PROTECTION_VIOLATION", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_SELECTION_UNAVAILABLE {
            get {
                return ResourceManager.GetString("EDS_ERR_SELECTION_UNAVAILABLE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_SELF_TEST_FAILED {
            get {
                return ResourceManager.GetString("EDS_ERR_SELF_TEST_FAILED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_SESSION_ALREADY_OPEN {
            get {
                return ResourceManager.GetString("EDS_ERR_SESSION_ALREADY_OPEN", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_SESSION_NOT_OPEN {
            get {
                return ResourceManager.GetString("EDS_ERR_SESSION_NOT_OPEN", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_SPECIFICATION_BY_FORMAT_UNSUPPORTED {
            get {
                return ResourceManager.GetString("EDS_ERR_SPECIFICATION_BY_FORMAT_UNSUPPORTED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_SPECIFICATION_OF_DESTINATION_UNSUPPORTED {
            get {
                return ResourceManager.GetString("EDS_ERR_SPECIFICATION_OF_DESTINATION_UNSUPPORTED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STI_DEVICE_CREATE_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STI_DEVICE_CREATE_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STI_DEVICE_RELEASE_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STI_DEVICE_RELEASE_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STI_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STI_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STI_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STI_UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_ALREADY_OPEN {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_ALREADY_OPEN", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_BAD_OPTIONS {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_BAD_OPTIONS", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_CLOSE_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_CLOSE_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_COULDNT_BEGIN_THREAD {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_COULDNT_BEGIN_THREAD", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_END_OF_STREAM {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_END_OF_STREAM", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_IO_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_IO_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_NOT_OPEN {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_NOT_OPEN", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_OPEN_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_OPEN_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_PERMISSION_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_PERMISSION_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_READ_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_READ_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_SEEK_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_SEEK_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_TELL_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_TELL_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_STREAM_WRITE_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_STREAM_WRITE_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_AF_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_AF_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_CARD_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_CARD_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_CARD_PROTECT_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_CARD_PROTECT_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_MIRROR_UP_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_MIRROR_UP_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_NO_CARD_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_NO_CARD_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_RESERVED {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_RESERVED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_SENSOR_CLEANING_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_SENSOR_CLEANING_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TAKE_PICTURE_SILENCE_NG {
            get {
                return ResourceManager.GetString("EDS_ERR_TAKE_PICTURE_SILENCE_NG", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_TRANSACTION_CANCELLED {
            get {
                return ResourceManager.GetString("EDS_ERR_TRANSACTION_CANCELLED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_UNEXPECTED_EXCEPTION {
            get {
                return ResourceManager.GetString("EDS_ERR_UNEXPECTED_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_UNIMPLEMENTED {
            get {
                return ResourceManager.GetString("EDS_ERR_UNIMPLEMENTED", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_UNKNOWN_COMMAND {
            get {
                return ResourceManager.GetString("EDS_ERR_UNKNOWN_COMMAND", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_UNKNOWN_VENDER_CODE {
            get {
                return ResourceManager.GetString("EDS_ERR_UNKNOWN_VENDER_CODE", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_USB_DEVICE_LOCK_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_USB_DEVICE_LOCK_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_USB_DEVICE_UNLOCK_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_USB_DEVICE_UNLOCK_ERROR", resourceCulture);
            }
        }
        
        internal static string EDS_ERR_WAIT_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("EDS_ERR_WAIT_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        internal static string enDegraded {
            get {
                return ResourceManager.GetString("enDegraded", resourceCulture);
            }
        }
        
        internal static string enHighDegraded {
            get {
                return ResourceManager.GetString("enHighDegraded", resourceCulture);
            }
        }
        
        internal static string enNoDegradation {
            get {
                return ResourceManager.GetString("enNoDegradation", resourceCulture);
            }
        }
        
        internal static string enSlightDegradation {
            get {
                return ResourceManager.GetString("enSlightDegradation", resourceCulture);
            }
        }
        
        internal static string ImageQualityL {
            get {
                return ResourceManager.GetString("ImageQualityL", resourceCulture);
            }
        }
        
        internal static string ImageQualityL_Hi {
            get {
                return ResourceManager.GetString("ImageQualityL_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityL_Low {
            get {
                return ResourceManager.GetString("ImageQualityL_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityM_Hi {
            get {
                return ResourceManager.GetString("ImageQualityM_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityM_Low {
            get {
                return ResourceManager.GetString("ImageQualityM_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityM1 {
            get {
                return ResourceManager.GetString("ImageQualityM1", resourceCulture);
            }
        }
        
        internal static string ImageQualityM2 {
            get {
                return ResourceManager.GetString("ImageQualityM2", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW {
            get {
                return ResourceManager.GetString("ImageQualityRAW", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_L_Hi {
            get {
                return ResourceManager.GetString("ImageQualityRAW_L_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_L_Low {
            get {
                return ResourceManager.GetString("ImageQualityRAW_L_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_M_Hi {
            get {
                return ResourceManager.GetString("ImageQualityRAW_M_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_M_Low {
            get {
                return ResourceManager.GetString("ImageQualityRAW_M_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_M1 {
            get {
                return ResourceManager.GetString("ImageQualityRAW_M1", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_M2 {
            get {
                return ResourceManager.GetString("ImageQualityRAW_M2", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_S {
            get {
                return ResourceManager.GetString("ImageQualityRAW_S", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_S_Hi {
            get {
                return ResourceManager.GetString("ImageQualityRAW_S_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAW_S_Low {
            get {
                return ResourceManager.GetString("ImageQualityRAW_S_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityRAWL {
            get {
                return ResourceManager.GetString("ImageQualityRAWL", resourceCulture);
            }
        }
        
        internal static string ImageQualityS {
            get {
                return ResourceManager.GetString("ImageQualityS", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1 {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1_L_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1_L_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1_L_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1_L_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1_M_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1_M_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1_M_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1_M_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1_S_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1_S_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_1_S_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_1_S_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_2_L_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_2_L_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_2_L_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_2_L_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_2_M_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_2_M_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_2_M_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_2_M_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_2_S_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_2_S_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_2_S_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_2_S_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_L {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_L", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_L_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_L_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_L_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_L_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_M_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_M_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_M_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_M_Low", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_M1 {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_M1", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_M2 {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_M2", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_S {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_S", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_S_Hi {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_S_Hi", resourceCulture);
            }
        }
        
        internal static string ImageQualityS_RAW_S_Low {
            get {
                return ResourceManager.GetString("ImageQualityS_RAW_S_Low", resourceCulture);
            }
        }
        
        internal static string IsoAuto {
            get {
                return ResourceManager.GetString("IsoAuto", resourceCulture);
            }
        }
        
        internal static string MeteringModeCenterWeighted {
            get {
                return ResourceManager.GetString("MeteringModeCenterWeighted", resourceCulture);
            }
        }
        
        internal static string MeteringModeEvaluative {
            get {
                return ResourceManager.GetString("MeteringModeEvaluative", resourceCulture);
            }
        }
        
        internal static string MeteringModePartial {
            get {
                return ResourceManager.GetString("MeteringModePartial", resourceCulture);
            }
        }
        
        internal static string MeteringModeSpot {
            get {
                return ResourceManager.GetString("MeteringModeSpot", resourceCulture);
            }
        }
        
        internal static string NotValidOrNoSettingsChanges {
            get {
                return ResourceManager.GetString("NotValidOrNoSettingsChanges", resourceCulture);
            }
        }
        
        internal static string SlrErrorUnknown {
            get {
                return ResourceManager.GetString("SlrErrorUnknown", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceAuto {
            get {
                return ResourceManager.GetString("WhiteBalanceAuto", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceCloudy {
            get {
                return ResourceManager.GetString("WhiteBalanceCloudy", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceColorTemp {
            get {
                return ResourceManager.GetString("WhiteBalanceColorTemp", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceDaylight {
            get {
                return ResourceManager.GetString("WhiteBalanceDaylight", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceFlash {
            get {
                return ResourceManager.GetString("WhiteBalanceFlash", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceFluorescent {
            get {
                return ResourceManager.GetString("WhiteBalanceFluorescent", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceManual {
            get {
                return ResourceManager.GetString("WhiteBalanceManual", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceManual2 {
            get {
                return ResourceManager.GetString("WhiteBalanceManual2", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceManual3 {
            get {
                return ResourceManager.GetString("WhiteBalanceManual3", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceManual4 {
            get {
                return ResourceManager.GetString("WhiteBalanceManual4", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceManual5 {
            get {
                return ResourceManager.GetString("WhiteBalanceManual5", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceShade {
            get {
                return ResourceManager.GetString("WhiteBalanceShade", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceTungstenLight {
            get {
                return ResourceManager.GetString("WhiteBalanceTungstenLight", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceUser1 {
            get {
                return ResourceManager.GetString("WhiteBalanceUser1", resourceCulture);
            }
        }

        internal static string WhiteBalanceUser2 {
            get {
                return ResourceManager.GetString("WhiteBalanceUser2", resourceCulture);
            }
        }

        internal static string WhiteBalanceUser3 {
            get {
                return ResourceManager.GetString("WhiteBalanceUser3", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceUser4 {
            get {
                return ResourceManager.GetString("WhiteBalanceUser4", resourceCulture);
            }
        }
        
        internal static string WhiteBalanceUser5 {
            get {
                return ResourceManager.GetString("WhiteBalanceUser5", resourceCulture);
            }
        }
    }
}
