/*
 * Checks the save-slot format. A slot written by Storage.Write reads back as the same JSON for
 * both a GOG and a Steam profile. A slot is refused with one message when its metadata belongs to
 * another slot or profile, or when a storage byte has changed. The last test builds the metadata
 * by hand with SHA-256, SpookyHash and XXTEA over a storage file holding the bare JSON, and checks
 * that it still reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using NoMansSaveEditor.NMS;
using SpookyHash;
using Xunit;
using Xxtea;

namespace NoMansSaveEditor.Tests
{
    public class StorageTests
    {
        public StorageTests()
        {
            TestEnvironment.FreshSettings();
        }

        [Theory]
        [InlineData("DefaultUser")]
        [InlineData("st_76561198000000001")]
        public void AWrittenSlotReadsBackTheSameJson(string folder)
        {
            var info = TestEnvironment.WriteSlot(folder, 2);

            // The metadata file is 0x68 bytes, which is 104 bytes or 26 32-bit words.
            Assert.Equal(0x68, new FileInfo(info.Metadata).Length);
            Assert.True(JToken.DeepEquals(JObject.Parse(TestEnvironment.Json), new SaveData(info).Root));
        }

        [Fact]
        public void ADamagedOrForeignSlotIsNotRead()
        {
            var info = TestEnvironment.WriteSlot("st_76561198000000001");
            var profile = info.Directory.Path;

            // Another slot's metadata: its key is made from another archive number.
            File.Copy(info.Metadata, Path.Combine(profile, "mf_storage2.hg"));
            File.Copy(info.Storage, Path.Combine(profile, "storage2.hg"));
            // Slots[1] is the slot whose files are the mf_storage2.hg and storage2.hg copied in
            // here.
            AssertNotRead(new SaveDirectory(profile).Slots[1]);

            // The same files in another player's profile: the profile key does not match.
            var other = Path.Combine(TestEnvironment.AppData, "st_76561198000000002");
            Directory.CreateDirectory(other);
            File.Copy(info.Metadata, Path.Combine(other, "mf_storage.hg"));
            File.Copy(info.Storage, Path.Combine(other, "storage.hg"));
            AssertNotRead(new SaveDirectory(other).Slots[0]);

            // One byte of the storage file changed.
            var bytes = File.ReadAllBytes(info.Storage);
            // Flipping the low bit of the middle byte is enough to make the read fail.
            bytes[bytes.Length / 2] ^= 1;
            File.WriteAllBytes(info.Storage, bytes);
            AssertNotRead(info);
        }

        private static void AssertNotRead(SaveInfo info)
        {
            // Assert.Throws matches the exact type, so the failure must be a plain Exception with
            // this message in every case.
            Assert.Equal("Could not decrypt storage file.", Assert.Throws<Exception>(() => new SaveData(info)).Message);
        }

        [Fact]
        public void APlainSlotReads()
        {
            var info = TestEnvironment.WriteSlot("DefaultUser");
            // The trailing NUL is part of the stored bytes and goes into both hashes.
            var plain = Encoding.UTF8.GetBytes(TestEnvironment.Json + "\0");
            var sha = SHA256.Create();
            // SpookyHash runs over the SHA-256 digest followed by the data, with the two fixed
            // seeds.
            var hash = SpookyHashV2.Hash128(sha.ComputeHash(plain).Concat(plain).ToArray(), 0x0155AF93AC304200, 0x8AC7230489E7FFFF);
            var words = new uint[26];
            words[0] = 0xEEEEEEBE;
            words[1] = 0x7D1;
            // Buffer.BlockCopy offsets count bytes, so the hash fills words 2 to 5, the SHA-256
            // digest fills words 6 to 13, and words 14 to 25 stay zero.
            Buffer.BlockCopy(hash, 0, words, 8, 16);
            Buffer.BlockCopy(sha.ComputeHash(plain), 0, words, 24, 32);
            var key = new uint[4];
            Buffer.BlockCopy(Encoding.ASCII.GetBytes("NAESEVADNAYRTNRG"), 0, key, 0, 16);
            var a = (info.Slot + 2) ^ 0x1422CB8C;
            // Only key word 0 depends on the slot: slot + 2 is XORed with a constant, rotated left
            // 13 bits, then multiplied by 5 with a constant added; the other three words come from
            // the ASCII string.
            key[0] = ((a << 13) | (a >> 19)) * 5 + 0xE6546B64;
            XXTEA.Encrypt(words, key);
            var metadata = new byte[0x68];
            // The 26 encrypted words are copied out as the 0x68 bytes of the metadata file.
            Buffer.BlockCopy(words, 0, metadata, 0, metadata.Length);
            File.WriteAllBytes(info.Metadata, metadata);
            File.WriteAllBytes(info.Storage, plain);

            Assert.Equal(1000, (int)new SaveData(info).Player["Units"]);
        }
    }
}
