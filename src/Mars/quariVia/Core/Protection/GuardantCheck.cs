using Mars.Common.Exeptions;

namespace Mars.quariVia.Core.Protection
{
    /// <summary>
    /// The Guardant dongle's state. No dongle exists here, so the key stays null.
    /// </summary>
    public static class ProtectionStatus
    {
        public static object GuardantKey { get; }
    }

    public static class GuardantCheck
    {
        /// <summary>
        /// The strict dongle check; with no dongle to ask it always refuses.
        /// </summary>
        public static void HandleStrict()
        {
            throw new MarsException("The Guardant key could not be verified.");
        }
    }
}
