/*
 * A display name attribute whose constructor argument is a resource key. The first read of
 * DisplayName replaces the key with the resource text, or keeps the key when the resource is
 * missing or empty. Later reads return that stored result.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Mars.quariVia.SLR.Properties;

namespace Mars.quariVia.SLR.Controls
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class EnumDisplayNameAttribute : DisplayNameAttribute
    {
        public EnumDisplayNameAttribute(string resourceName) : base(resourceName)
        {
            IsLocalized = false;
        }

        private bool IsLocalized { get; set; }

        private static string GetStringFromResource(string key)
        {
            var value = Resources.ResourceManager.GetString(key);
            if (string.IsNullOrEmpty(value))
            {
                value = key;
            }

            return value;
        }

        public override string DisplayName
        {
            [DebuggerStepThrough]
            get
            {
                if (!IsLocalized)
                {
                    // Overwrites the stored key, so the lookup runs only once per attribute
                    // instance.
                    this.DisplayNameValue = GetStringFromResource(this.DisplayNameValue);
                    IsLocalized = true;
                }

                return base.DisplayName;
            }
        }
    }
}
