/*
 * Wraps an app manifest file, exposing its common fields as string properties read through the Acf
 * indexer on each access.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace NoMansSaveEditor.Steam
{
    public class AppAcfFile
    {
        private readonly FileInfo _file;
        private readonly Acf _acf;

        public AppAcfFile(string file) : this(new FileInfo(file))
        {
        }

        public AppAcfFile(FileInfo file)
        {
            _file = file;
            _acf = new Acf(file.FullName);
        }

        public string AcfFileName => _file.Name;
        public string AcfFilePath => _file.FullName;

        public string AppId => _acf["appid"];
        public string Universe => _acf["Universe"];
        public string Name => _acf["name"];
        public string StateFlags => _acf["StateFlags"];
        /// <summary>
        /// For a manifest in X\steamapps this gives X\steamapps\common\&lt;installdir&gt;,
        /// combining the manifest's folder, "common" and the installdir value.
        /// </summary>
        public string InstallDirectory => Path.Combine(_file.DirectoryName, "common", _acf["installdir"]);
        public string LastUpdated => _acf["LastUpdated"];
        public string UpdateResult => _acf["UpdateResult"];
        public string SizeOnDisk => _acf["SizeOnDisk"];
        public string BuildID => _acf["buildid"];
        public string LastOwner => _acf["LastOwner"];
        public string BytesToDownload => _acf["BytesToDownload"];
        public string BytesDownloaded => _acf["BytesDownloaded"];
        public string AutoUpdateBehavior => _acf["AutoUpdateBehavior"];
        public string AllowOtherDownloadsWhileRunning => _acf["AllowOtherDownloadsWhileRunning"];
        public string Language => _acf["language"];

        /// <summary>
        /// Reflects over every public property of the runtime type, including the file name and
        /// path, and returns each name with its value cast to string; a getter whose key is absent
        /// throws, and reflection wraps that in a TargetInvocationException.
        /// </summary>
        public List<AcfProperty> ListProperties()
        {
            return GetType().GetProperties().ToList().ConvertAll(p => new AcfProperty
            {
                Key = p.Name,
                Value = (string)p.GetValue(this)
            });
        }
    }
}
