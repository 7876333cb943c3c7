/*
 * Binds the core settings provider to the SLR module ID.
 */
using Mars.Common.Profiles;

namespace ALRADOR.quariVia.Slr
{
    public class SLRSettingsProvider : CoreSettingsProvider
    {
        public SLRSettingsProvider() : base(SLRModuleAppSettings.SLRModuleId)
        {
        }
    }
}
