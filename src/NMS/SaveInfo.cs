/*
 * Holds one save slot's index, file paths and last write time.
 */
using System;
using IoPath = System.IO.Path;

namespace NoMansSaveEditor.NMS
{
    public class SaveInfo
    {
        public SaveInfo(SaveDirectory saveDir, int slot)
        {
            Directory = saveDir;
            Slot = (uint)slot;
            // Slot 0 maps to storage.hg, slot 1 to storage2.hg and slot 2 to storage3.hg; metadata
            // files follow the same pattern with an mf_ prefix.
            Storage = IoPath.Combine(saveDir.Path, $"storage{(slot > 0 ? $"{slot + 1}" : "")}.hg");
            Metadata = IoPath.Combine(saveDir.Path, $"mf_storage{(slot > 0 ? $"{slot + 1}" : "")}.hg");
            LastWrite = new System.IO.FileInfo(Storage).LastWriteTimeUtc;
        }

        public SaveDirectory Directory { get; }
        public uint Slot { get; }
        public string Storage { get; }
        public string Metadata { get; set; }
        public DateTime LastWrite { get; }

        /// <summary>
        /// A missing storage file reports the file-time-zero value, which is shown as an empty
        /// slot.
        /// </summary>
        public override string ToString() => LastWrite == DateTime.FromFileTimeUtc(0) ? $"Slot {Slot + 1} (empty)" : $"Slot {Slot + 1} - {LastWrite.ToLocalTime():g}";
    }
}
