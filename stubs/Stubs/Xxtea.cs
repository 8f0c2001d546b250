// Stand-in for an XXTEA library (NuGet serves none): Wheeler and Needham's corrected block TEA
// on 32-bit words, with only the members that NMS/Storage calls.
namespace Xxtea
{
    public static class XXTEA
    {
        private const uint Delta = 0x9E3779B9;

        /// <summary>
        /// Encrypts the words in place with the four-word key. Fewer than two words stay as they
        /// are.
        /// </summary>
        public static void Encrypt(uint[] v, uint[] key)
        {
            int n = v.Length;
            if (n < 2) return;
            uint sum = 0, z = v[n - 1], y;
            for (int rounds = 6 + 52 / n; rounds > 0; rounds--)
            {
                sum += Delta;
                uint e = (sum >> 2) & 3;
                for (int p = 0; p < n; p++)
                {
                    y = v[(p + 1) % n];
                    z = v[p] += Mx(sum, y, z, p, e, key);
                }
            }
        }

        public static void Decrypt(uint[] v, uint[] key)
        {
            int n = v.Length;
            if (n < 2) return;
            int rounds = 6 + 52 / n;
            uint sum = (uint)rounds * Delta, y = v[0], z;
            for (; rounds > 0; rounds--)
            {
                uint e = (sum >> 2) & 3;
                for (int p = n - 1; p >= 0; p--)
                {
                    z = v[(p + n - 1) % n];
                    y = v[p] -= Mx(sum, y, z, p, e, key);
                }
                sum -= Delta;
            }
        }

        private static uint Mx(uint sum, uint y, uint z, int p, uint e, uint[] key)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (key[(p & 3) ^ e] ^ z));
        }
    }
}
