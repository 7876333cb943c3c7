/*
 * Registers the SLR settings with the profile system and relays profile notifications as static
 * events. The five named camera settings are registered as Local, and every property of the same
 * settings class is registered again as Runtime. Each callback the profile system invokes raises
 * the matching static event, with the profile name as data for the change and update callbacks.
 */
using System;

using Mars.Common.Profiles;

namespace ALRADOR.quariVia.Slr
{
    public class SLRModuleAppSettings : ModuleAppSettings
    {
        public const string SLRModuleId = "Slr";

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate;
        /// ApplicationController subscribes to ProfileChanged to resend camera settings.
        /// </summary>
        public static event EventHandler<Mars.Common.Tools.EventArgs<string>> ProfileChanged = (s, e) => { };
        public static event EventHandler<Mars.Common.Tools.EventArgs<string>> ProfileUpdated = (s, e) => { };

        public static event EventHandler ProfileSaving = (s, e) => { };
        public static event EventHandler LatestProfileModified = (s, e) => { };

        public SLRModuleAppSettings()
        {
            var slrSettings = PropertiesFor<Properties.Settings>()
                .Property(_ => _.ImageQuality)
                .Property(_ => _.WhiteBalance)
                .Property(_ => _.MeteringMode)
                .Property(_ => _.Resolution)
                .Property(_ => _.Autofocus)
                .GetNames();
            AddConfigSettings(slrSettings, SettingsType.Local);

            var commonSettings = PropertiesFor<Properties.Settings>()
                .GetNames();
            AddConfigSettings(commonSettings, SettingsType.Runtime);
        }

        public override string ModuleId => SLRModuleId;

        public override System.Configuration.ApplicationSettingsBase ModuleSettings => Properties.Settings.Default;

        public override Action<string> ProfileChangedCallback => name =>
            ProfileChanged?.Invoke(this, new Mars.Common.Tools.EventArgs<string>()
            {
                Data = name
            });

        public override Action<string> ProfileUpdatedCallback => name =>
            ProfileUpdated?.Invoke(this, new Mars.Common.Tools.EventArgs<string>()
            {
                Data = name
            });

        public override Action ProfileSavingCallback => () => ProfileSaving?.Invoke(this, EventArgs.Empty);

        public override Action LatestProfileModifiedCallback => () => LatestProfileModified?.Invoke(this, EventArgs.Empty);
    }
}
