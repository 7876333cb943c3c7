namespace ALRADOR.quariVia.Slr.Properties
{
    /// <summary>
    /// The module's settings are kept by its own provider, in a file of the module.
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(SLRSettingsProvider))]
    internal sealed partial class Settings
    {
    }
}
