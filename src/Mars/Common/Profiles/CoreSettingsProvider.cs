/*
 * Reads and writes one module's settings as an XML file of setting elements, each keyed by a name
 * attribute. Every read and write loads the whole file again, so the file on disk is the only
 * state the calls share. A missing file reads as an empty settings element.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Mars.Common.Profiles
{
    /// <summary>
    /// Keeps one module's settings in a file of its own, named by the module id, in the user's
    /// application data folder, so they survive a restart.
    /// </summary>
    public class CoreSettingsProvider : SettingsProvider
    {
        /// <summary>
        /// Static, so all providers in the process share one lock. Monitor is re-entrant, which
        /// lets SetPropertyValues call Load while holding it.
        /// </summary>
        private static readonly object FileLock = new object();

        private readonly string moduleId;

        public CoreSettingsProvider(string moduleId)
        {
            this.moduleId = moduleId;
        }

        public override string ApplicationName { get; set; }

        public override string Name => moduleId + "SettingsProvider";

        /// <summary>
        /// The module's settings file.
        /// </summary>
        public string FileName => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "quariVia", moduleId + ".settings.xml");

        public override void Initialize(string name, NameValueCollection config)
        {
            // ApplicationSettingsBase passes no name for a provider it makes from an attribute.
            base.Initialize(string.IsNullOrEmpty(name) ? Name : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var stored = Load();
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                // Takes the first element with the name. A setting with no element gets no
                // SerializedValue and keeps the property's default.
                var element = stored.Elements("setting").FirstOrDefault(e => (string)e.Attribute("name") == property.Name);
                if (element != null)
                {
                    value.SerializedValue = element.Value;
                    // A value read from the file is not a change to save.
                    value.IsDirty = false;
                }

                values.Add(value);
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            lock (FileLock)
            {
                var stored = Load();
                foreach (SettingsPropertyValue value in collection)
                {
                    // Removes every element of that name, duplicates included, before appending
                    // the new one. For example, saving CameraName=B over <setting
                    // name="CameraName">A</setting> leaves one element, B, at the end of the file.
                    stored.Elements("setting").Where(e => (string)e.Attribute("name") == value.Name).Remove();
                    // A null serialized value is stored as an empty string.
                    stored.Add(new XElement("setting", new XAttribute("name", value.Name), value.SerializedValue?.ToString() ?? string.Empty));
                }

                // Creates the folder on the first save.
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                stored.Save(FileName);
            }
        }

        private XElement Load()
        {
            lock (FileLock)
            {
                return File.Exists(FileName) ? XElement.Load(FileName) : new XElement("settings");
            }
        }
    }
}
