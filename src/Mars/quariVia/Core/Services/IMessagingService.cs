namespace Mars.quariVia.Core.Services
{
    /// <summary>
    /// Dialogs of the program's user interface.
    /// </summary>
    public interface IMessagingService
    {
        /// <summary>
        /// Shows a warning and returns the user's answer.
        /// </summary>
        bool WarnDialog(string text);
    }
}
