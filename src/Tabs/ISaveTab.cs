using NoMansSaveEditor.NMS;

namespace NoMansSaveEditor.Tabs
{
    /// <summary>
    /// denotes a Tab Page that edits save data
    /// </summary>
    public interface ISaveTab
    {
        /// <summary>
        /// Update is the only member that is handed SaveData.
        /// </summary>
        void Update(SaveData data);
        void Reset();
        void Save();
    }
}
