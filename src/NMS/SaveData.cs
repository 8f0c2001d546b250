using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NoMansSaveEditor.NMS
{
    /// <summary>
    /// One decoded save slot held as a JSON tree.
    /// </summary>
    public class SaveData
    {
        public SaveData(SaveInfo save)
        {
            Info = save;
            string decrypted;
            try
            {
                // Any failure here is replaced by a generic exception, and the original error is
                // dropped.
                decrypted = Storage.Read(Info.Metadata, Info.Storage, Info.Slot, Info.Directory.ProfileKey);
            }
            catch
            {
                throw new Exception("Could not decrypt storage file.");
            }
            Root = JObject.Parse(decrypted);
            // Read once here, so assigning a new Root later leaves Player pointing into the old
            // tree. Null if the key is absent.
            Player = Root["PlayerStateData"];
        }
        public SaveInfo Info { get; }
        public JObject Root { get; set; }
        public JToken Player { get; }

        /// <summary>
        /// The JSON goes to a uniquely named temp file first, because Storage.Write takes a file
        /// path; the file is deleted once written.
        /// </summary>
        public void Save()
        {
            var json = Root.ToString(Formatting.Indented);
            var tmp = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.json");
            File.WriteAllText(tmp, json);

            Storage.Write(tmp, Info.Metadata, Info.Storage, Info.Slot, Info.Directory.ProfileKey);
            File.Delete(tmp);
        }
    }
}
