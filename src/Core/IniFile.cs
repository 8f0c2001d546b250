using System;
using System.Globalization;
using System.IO;
using IniParser;
using IniParser.Model;

namespace NoMansSaveEditor.Core
{
    /// <summary>
    /// An ini file read once when constructed and saved on every Set. The file and its folder
    /// need not exist until the first Set.
    /// </summary>
    public class IniFile
    {
        private readonly string _path;
        private readonly FileIniDataParser _parser = new FileIniDataParser();
        private readonly IniData _data;

        public IniFile(string path)
        {
            _path = path;
            _data = File.Exists(path) ? _parser.ReadFile(path) : new IniData();
        }

        /// <summary>
        /// The stored value converted to T, or the default when the key is absent.
        /// </summary>
        public T Get<T>(string section, string key, T defaultValue)
        {
            var value = _data[section]?[key];
            return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void Set<T>(string section, string key, T value)
        {
            _data.Sections.AddSection(section);
            _data[section][key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            _parser.WriteFile(_path, _data);
        }
    }
}
