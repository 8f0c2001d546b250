/*
 * Plain holder for a save's key, hash, sizes, profile hash, archive number and raw file bytes; Key
 * is allocated as a two-element array.
 */
namespace NoMansSaveEditor.NMS
{
    internal class StorageMetadata
    {
        public ulong[] Key;
        public string Sha256;
        public uint DecompressedSize;
        public uint CompressedSize;
        public uint? ProfileHash;
        public uint ArchiveNumber;

        public byte[] StorageRaw;
        public byte[] MetadataRaw;

        public StorageMetadata()
        {
            Key = new ulong[2];
        }
    }
}
