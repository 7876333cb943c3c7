using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// How the profile system keeps a setting: Local settings belong to a profile on this machine,
    /// Runtime settings are followed while the program runs.
    /// </summary>
    public enum SettingsType
    {
        Local,
        Runtime
    }

    /// <summary>
    /// Picks settings properties of T by expression.
    /// </summary>
    public class SettingsPropertySelector<T> where T : ApplicationSettingsBase
    {
        private readonly List<string> names = new List<string>();

        public SettingsPropertySelector<T> Property(Expression<Func<T, object>> property)
        {
            var body = property.Body is UnaryExpression convert ? convert.Operand : property.Body;
            names.Add(((MemberExpression)body).Member.Name);
            return this;
        }

        /// <summary>
        /// The picked names, or every settings property of T when none was picked.
        /// </summary>
        public IEnumerable<string> GetNames()
        {
            if (names.Count > 0)
            {
                return names.ToList();
            }

            return typeof(T).GetProperties()
                .Where(p => p.IsDefined(typeof(SettingAttribute), true))
                .Select(p => p.Name)
                .ToList();
        }
    }

    /// <summary>
    /// A module's part in the profile system: its settings, which of them a profile keeps, and
    /// the callbacks the profile system makes.
    /// </summary>
    public abstract class ModuleAppSettings
    {
        private readonly Dictionary<SettingsType, List<string>> configSettings = new Dictionary<SettingsType, List<string>>();

        public abstract string ModuleId { get; }

        public abstract ApplicationSettingsBase ModuleSettings { get; }

        public abstract Action<string> ProfileChangedCallback { get; }

        public abstract Action<string> ProfileUpdatedCallback { get; }

        public abstract Action ProfileSavingCallback { get; }

        public abstract Action LatestProfileModifiedCallback { get; }

        /// <summary>
        /// The names registered for a type, in the order they were added.
        /// </summary>
        public IEnumerable<string> GetConfigSettings(SettingsType type)
        {
            return configSettings.TryGetValue(type, out var names) ? names.ToList() : new List<string>();
        }

        protected SettingsPropertySelector<T> PropertiesFor<T>() where T : ApplicationSettingsBase
        {
            return new SettingsPropertySelector<T>();
        }

        protected void AddConfigSettings(IEnumerable<string> names, SettingsType type)
        {
            if (!configSettings.TryGetValue(type, out var list))
            {
                configSettings[type] = list = new List<string>();
            }

            list.AddRange(names.Except(list).ToList());
        }
    }
}
