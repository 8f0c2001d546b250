/*
 * Reads a Steam .acf text file once and flattens every quoted key/value line into one list, looked
 * up by exact key.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace NoMansSaveEditor.Steam
{
    public class Acf
    {
        /// <summary>
        /// Key and value must be quoted and separated by exactly two tabs; nesting braces are
        /// ignored, so all sections share the flat list.
        /// </summary>
        const string propPattern = "\"(?<key>.+)\"\t{2}\"(?<value>.+)\"";

        readonly string _raw;
        private List<AcfProperty> _props;

        public Acf(string file)
        {
            FilePath = file;
            _raw = File.ReadAllText(file);
            ParseAcf();
        }
        public string FilePath { get; }

        void ParseAcf()
        {
            _props = new List<AcfProperty>();
            foreach (Match match in Regex.Matches(_raw, propPattern))
            {
                _props.Add(new AcfProperty
                {
                    Key = match.Groups["key"].Value,
                    Value = match.Groups["value"].Value
                });
            }
        }

        /// <summary>
        /// Returns the first match; for a missing key Find returns null and the Value access
        /// throws.
        /// </summary>
        public string this[string key] => _props.Find(p => p.Key == key).Value;
    }

    public class AcfProperty
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
