/*
 * Turns a slot's metadata and storage files into the save's JSON text and back. Read decrypts the
 * metadata with a key derived from the archive number (slot + 2) and checks its magic, its
 * version, the storage file's SHA-256 and, for a profile-bound save, the profile hash. For the
 * compressed format it then decrypts the storage with a key built from the metadata's 128-bit hash
 * and LZ4-decompresses it. The recovered plaintext must hash back to that same 128-bit value.
 * Write runs these steps in reverse and always produces the compressed format.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using K4os.Compression.LZ4;
using SpookyHash;
using Xxtea;

namespace NoMansSaveEditor.NMS
{
    /// <summary>
    /// Reads and writes one save slot: the storage file and its 0x68-byte metadata file.
    /// </summary>
    public static class Storage
    {
        private const uint Magic = 0xEEEEEEBE;
        private const uint VersionCompressed = 0x7D0;
        private const uint VersionPlain = 0x7D1;
        private const int MetadataSize = 0x68;
        private const ulong HashSeed1 = 0x0155AF93AC304200;
        private const ulong HashSeed2 = 0x8AC7230489E7FFFF;

        /// <summary>
        /// The slot's JSON. Every failed check throws with a message naming it.
        /// </summary>
        public static string Read(string metadataFile, string storageFile, uint slot, ulong? profileKey)
        {
            // The archive number is the slot plus 2, so slot 0 uses archive 2; Write derives it
            // the same way.
            var meta = new StorageMetadata
            {
                ArchiveNumber = slot + 2,
                MetadataRaw = File.ReadAllBytes(metadataFile),
                StorageRaw = File.ReadAllBytes(storageFile)
            };
            if (meta.MetadataRaw.Length != MetadataSize)
            {
                throw new InvalidDataException("The metadata file is not 0x68 bytes long.");
            }
            // 0x68 bytes are 26 words, decrypted in place as one XXTEA block.
            var words = ToWords(meta.MetadataRaw);
            XXTEA.Decrypt(words, MetadataKey(meta.ArchiveNumber));
            if (words[0] != Magic)
            {
                throw new InvalidDataException("The metadata's magic number does not match.");
            }
            var version = words[1];
            if (version != VersionCompressed && version != VersionPlain)
            {
                throw new InvalidDataException($"The metadata's format version 0x{version:X} is not known.");
            }
            // Words 2 to 5 hold two 64-bit halves, low word first: words[2] = 0x11111111 and
            // words[3] = 0x22222222 give Key[0] = 0x2222222211111111.
            meta.Key[0] = words[2] | (ulong)words[3] << 32;
            meta.Key[1] = words[4] | (ulong)words[5] << 32;
            // Words 6 to 13 are the 32-byte SHA-256 of the storage file as stored, kept as hex for
            // the comparison below.
            meta.Sha256 = Hex(ToBytes(words.Skip(6).Take(8).ToArray()));
            meta.DecompressedSize = words[14];
            meta.CompressedSize = words[15];
            // A zero in word 16 marks a save without a profile.
            meta.ProfileHash = words[16] == 0 ? (uint?)null : words[16];

            // The hash covers the encrypted file bytes, so it is checked before any decryption.
            if (Hex(Sha256(meta.StorageRaw)) != meta.Sha256)
            {
                throw new InvalidDataException("The storage file's SHA-256 does not match the metadata.");
            }

            // For the plain version the storage bytes already are the plaintext.
            var plain = meta.StorageRaw;
            if (version == VersionCompressed)
            {
                uint? profile = null;
                if (meta.ProfileHash != null)
                {
                    if (profileKey == null)
                    {
                        throw new InvalidDataException("The save belongs to a profile, and no profile key was given.");
                    }
                    profile = ProfileValue(profileKey.Value);
                    // Only the low 16 bits of the profile value are stored, so any key whose value
                    // shares those bits passes.
                    if ((profile & 0xFFFF) != meta.ProfileHash)
                    {
                        throw new InvalidDataException("The profile key does not match the save's profile hash.");
                    }
                }
                // XXTEA works on whole words, and Write pads the compressed bytes up to the next
                // word, so the compressed size can be up to 3 bytes short of the file length but
                // never longer.
                if (meta.StorageRaw.Length % 4 != 0 || meta.CompressedSize > meta.StorageRaw.Length)
                {
                    throw new InvalidDataException("The storage file's length does not fit its compressed size.");
                }
                var data = ToWords(meta.StorageRaw);
                XXTEA.Decrypt(data, StorageKey(meta.Key, meta.ArchiveNumber, profile));
                // The output is sized from the metadata, and the decoded length must fill it
                // exactly.
                plain = new byte[meta.DecompressedSize];
                if (LZ4Codec.Decode(ToBytes(data), 0, (int)meta.CompressedSize, plain, 0, plain.Length) != plain.Length)
                {
                    throw new InvalidDataException("The storage data does not decompress to its size.");
                }
            }

            // The hash check runs for both versions, so a plain save is verified as well.
            if (!SlotHash(plain).SequenceEqual(meta.Key))
            {
                throw new InvalidDataException("The save's SpookyHash does not match the metadata.");
            }
            // Write appends one NUL; TrimEnd removes it along with any other trailing NULs.
            return Encoding.UTF8.GetString(plain).TrimEnd('\0');
        }

        /// <summary>
        /// Writes the JSON file's text to the slot as format 0x7D0, compressed and encrypted.
        /// </summary>
        public static void Write(string jsonFile, string metadataFile, string storageFile, uint slot, ulong? profileKey)
        {
            // The trailing NUL is part of the hashed and compressed bytes and counts in the
            // decompressed size.
            var plain = Encoding.UTF8.GetBytes(File.ReadAllText(jsonFile) + "\0");
            var key = SlotHash(plain);
            var archive = slot + 2;

            var compressed = new byte[LZ4Codec.MaximumOutputSize(plain.Length)];
            var compressedSize = LZ4Codec.Encode(plain, 0, plain.Length, compressed, 0, compressed.Length);
            // Rounds up to whole words: a compressed size of 10 gives 3 words and a 12-byte
            // storage file, whose two padding bytes stay zero, while word 15 still records 10.
            var data = new uint[(compressedSize + 3) / 4];
            Buffer.BlockCopy(compressed, 0, data, 0, compressedSize);
            var profile = profileKey == null ? (uint?)null : ProfileValue(profileKey.Value);
            XXTEA.Encrypt(data, StorageKey(key, archive, profile));
            var storage = ToBytes(data);

            // Words 17 to 25 are left zero.
            var words = new uint[MetadataSize / 4];
            words[0] = Magic;
            words[1] = VersionCompressed;
            words[2] = (uint)key[0];
            words[3] = (uint)(key[0] >> 32);
            words[4] = (uint)key[1];
            words[5] = (uint)(key[1] >> 32);
            // The SHA-256 covers the padded, encrypted bytes, which is what Read hashes.
            Buffer.BlockCopy(Sha256(storage), 0, words, 6 * 4, 32);
            words[14] = (uint)plain.Length;
            words[15] = (uint)compressedSize;
            // The lifted & gives null when there is no profile, and ?? turns that into the 0 that
            // Read treats as no profile.
            words[16] = profile & 0xFFFF ?? 0;
            XXTEA.Encrypt(words, MetadataKey(archive));

            File.WriteAllBytes(storageFile, storage);
            File.WriteAllBytes(metadataFile, ToBytes(words));
        }

        /// <summary>
        /// SpookyHash V2 of the plaintext's SHA-256 followed by the plaintext.
        /// </summary>
        private static ulong[] SlotHash(byte[] plain)
        {
            // The two 64-bit halves become the metadata's key words and the input of StorageKey.
            return SpookyHashV2.Hash128(Sha256(plain).Concat(plain).ToArray(), HashSeed1, HashSeed2);
        }

        private static uint[] MetadataKey(uint archive)
        {
            // Starts from a fixed 16-byte string read as four words and replaces only word 0, so
            // each archive number gets its own key.
            var key = ToWords(Encoding.ASCII.GetBytes("NAESEVADNAYRTNRG"));
            key[0] = Rotl(archive ^ 0x1422CB8C, 13) * 5 + 0xE6546B64;
            return key;
        }

        private static uint[] StorageKey(ulong[] key, uint archive, uint? profile)
        {
            // k1 is used as is, or mixed with the profile value for a profile-bound save, which
            // then decrypts only with the matching profile key.
            var k1 = Mix(0xCC9E2D51, key[1]);
            return new[]
            {
                F2(Mix(0x85EBCA6B, key[0]), archive),
                profile == null ? k1 : F2(k1, profile.Value),
                Mix(0x1B873593, key[0]),
                Mix(0x85EBCA6B, key[1])
            };
        }

        private static uint ProfileValue(ulong profileKey) => Mix(0x1B873593, profileKey);

        private static uint Mix(uint seed, ulong q)
        {
            // Splits q into four 16-bit pieces: the low half of each 32-bit half goes in as is,
            // while the high half is moved to bits 11 to 26 by the shift and mask, and F1 folds
            // all four into the seed.
            var t = F1(seed, (uint)(q & 0xFFFF), (uint)((q >> 5) & 0x7FFF800), (uint)((q >> 32) & 0xFFFF), (uint)((q >> 37) & 0x7FFF800));
            return t + (t >> 6);
        }

        private static uint F1(uint s, uint a, uint b, uint c, uint d)
        {
            uint t = s + a;
            t ^= (t << 16) ^ b;
            t += (t >> 11) + c;
            t ^= (t << 16) ^ d;
            t += t >> 11;
            t ^= t << 3;
            t += t >> 5;
            t ^= t << 4;
            t += t >> 17;
            t ^= t << 25;
            return t;
        }

        private static uint F2(uint v, uint w)
        {
            // Relies on uint multiplication and addition wrapping modulo 2^32.
            uint t = Rotl(v * 0xCC9E2D51, 15) * 0x1B873593;
            t ^= w;
            return (Rotl(t, 13) + 0xFADDAF14) * 5;
        }

        /// <summary>
        /// n must be between 1 and 31; it is only called with 13 and 15.
        /// </summary>
        private static uint Rotl(uint v, int n) => (v << n) | (v >> (32 - n));

        private static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        /// <summary>
        /// Gives uppercase hex without separators; both sides of the SHA-256 comparison are built
        /// this way.
        /// </summary>
        private static string Hex(byte[] data) => BitConverter.ToString(data).Replace("-", "");

        private static uint[] ToWords(byte[] data)
        {
            // Bytes beyond the last whole word are dropped, which is why Read checks the
            // metadata's exact size and the storage length modulo 4 first.
            var words = new uint[data.Length / 4];
            Buffer.BlockCopy(data, 0, words, 0, words.Length * 4);
            return words;
        }

        private static byte[] ToBytes(uint[] words)
        {
            var data = new byte[words.Length * 4];
            Buffer.BlockCopy(words, 0, data, 0, data.Length);
            return data;
        }
    }
}
