// Stand-in for the Windows registry (Microsoft.Win32.Registry), which does not work on Linux:
// keys and their values are kept in memory for the life of the process, with only the calls
// that the service (OpenSubKey, GetValue) and its installer (CreateSubKey, SetValue) make.
using System;
using System.Collections.Generic;

namespace Microsoft.Win32
{
    public static class Registry
    {
        public static readonly RegistryKey LocalMachine = new RegistryKey();
    }

    public sealed class RegistryKey
    {
        private readonly Dictionary<string, RegistryKey> subKeys = new Dictionary<string, RegistryKey>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal RegistryKey()
        {
        }

        public RegistryKey OpenSubKey(string name)
        {
            RegistryKey key = this;
            foreach (string part in name.Split('\\'))
            {
                if (!key.subKeys.TryGetValue(part, out key))
                    return null;
            }
            return key;
        }

        public RegistryKey CreateSubKey(string subkey)
        {
            RegistryKey key = this;
            foreach (string part in subkey.Split('\\'))
            {
                if (!key.subKeys.TryGetValue(part, out RegistryKey child))
                    key.subKeys[part] = child = new RegistryKey();
                key = child;
            }
            return key;
        }

        public object GetValue(string name)
        {
            return values.TryGetValue(name, out object value) ? value : null;
        }

        public void SetValue(string name, object value)
        {
            values[name] = value;
        }
    }
}
