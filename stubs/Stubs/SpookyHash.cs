// Stand-in for a SpookyHash V2 library (NuGet serves none): Bob Jenkins' public-domain
// 128-bit SpookyHash, version 2, with only the member that NMS/Storage calls.
using System;

namespace SpookyHash
{
    public static class SpookyHashV2
    {
        private const ulong Const = 0xDEADBEEFDEADBEEF;
        private const int NumVars = 12;
        private const int BlockSize = NumVars * 8;
        private const int BufSize = BlockSize * 2;

        /// <summary>
        /// The 128-bit hash of data under the two seeds, as its two 64-bit halves.
        /// </summary>
        public static ulong[] Hash128(byte[] data, ulong seed1, ulong seed2)
        {
            return data.Length < BufSize ? Short(data, seed1, seed2) : Long(data, seed1, seed2);
        }

        private static ulong Rot(ulong x, int k) => (x << k) | (x >> (64 - k));

        private static ulong Word(byte[] data, int offset) => BitConverter.ToUInt64(data, offset);

        private static ulong[] Short(byte[] data, ulong seed1, ulong seed2)
        {
            int length = data.Length;
            int remainder = length % 32;
            int pos = 0;
            ulong a = seed1, b = seed2, c = Const, d = Const;

            if (length > 15)
            {
                for (int end = length / 32 * 32; pos < end; pos += 32)
                {
                    c += Word(data, pos);
                    d += Word(data, pos + 8);
                    ShortMix(ref a, ref b, ref c, ref d);
                    a += Word(data, pos + 16);
                    b += Word(data, pos + 24);
                }
                if (remainder >= 16)
                {
                    c += Word(data, pos);
                    d += Word(data, pos + 8);
                    ShortMix(ref a, ref b, ref c, ref d);
                    pos += 16;
                    remainder -= 16;
                }
            }

            // The last 0..15 bytes: the first eight go to c and the rest to d, as little-endian
            // numbers, and the length goes into the top byte of d.
            d += (ulong)length << 56;
            if (remainder == 0)
            {
                c += Const;
                d += Const;
            }
            for (int i = 0; i < remainder; i++)
            {
                if (i < 8) c += (ulong)data[pos + i] << (8 * i);
                else d += (ulong)data[pos + i] << (8 * (i - 8));
            }

            ShortEnd(ref a, ref b, ref c, ref d);
            return new[] { a, b };
        }

        private static void ShortMix(ref ulong h0, ref ulong h1, ref ulong h2, ref ulong h3)
        {
            h2 = Rot(h2, 50); h2 += h3; h0 ^= h2;
            h3 = Rot(h3, 52); h3 += h0; h1 ^= h3;
            h0 = Rot(h0, 30); h0 += h1; h2 ^= h0;
            h1 = Rot(h1, 41); h1 += h2; h3 ^= h1;
            h2 = Rot(h2, 54); h2 += h3; h0 ^= h2;
            h3 = Rot(h3, 48); h3 += h0; h1 ^= h3;
            h0 = Rot(h0, 38); h0 += h1; h2 ^= h0;
            h1 = Rot(h1, 37); h1 += h2; h3 ^= h1;
            h2 = Rot(h2, 62); h2 += h3; h0 ^= h2;
            h3 = Rot(h3, 34); h3 += h0; h1 ^= h3;
            h0 = Rot(h0, 5); h0 += h1; h2 ^= h0;
            h1 = Rot(h1, 36); h1 += h2; h3 ^= h1;
        }

        private static void ShortEnd(ref ulong h0, ref ulong h1, ref ulong h2, ref ulong h3)
        {
            h3 ^= h2; h2 = Rot(h2, 15); h3 += h2;
            h0 ^= h3; h3 = Rot(h3, 52); h0 += h3;
            h1 ^= h0; h0 = Rot(h0, 26); h1 += h0;
            h2 ^= h1; h1 = Rot(h1, 51); h2 += h1;
            h3 ^= h2; h2 = Rot(h2, 28); h3 += h2;
            h0 ^= h3; h3 = Rot(h3, 9); h0 += h3;
            h1 ^= h0; h0 = Rot(h0, 47); h1 += h0;
            h2 ^= h1; h1 = Rot(h1, 54); h2 += h1;
            h3 ^= h2; h2 = Rot(h2, 32); h3 += h2;
            h0 ^= h3; h3 = Rot(h3, 25); h0 += h3;
            h1 ^= h0; h0 = Rot(h0, 63); h1 += h0;
        }

        private static ulong[] Long(byte[] data, ulong seed1, ulong seed2)
        {
            var h = new ulong[NumVars];
            for (int i = 0; i < NumVars; i++)
            {
                h[i] = (i % 3) == 0 ? seed1 : (i % 3) == 1 ? seed2 : Const;
            }

            var block = new ulong[NumVars];
            int whole = data.Length / BlockSize * BlockSize;
            for (int pos = 0; pos < whole; pos += BlockSize)
            {
                Buffer.BlockCopy(data, pos, block, 0, BlockSize);
                Mix(block, h);
            }

            // The last partial block, zero-padded, with its length in its last byte.
            int remainder = data.Length - whole;
            var last = new byte[BlockSize];
            Buffer.BlockCopy(data, whole, last, 0, remainder);
            last[BlockSize - 1] = (byte)remainder;
            Buffer.BlockCopy(last, 0, block, 0, BlockSize);

            for (int i = 0; i < NumVars; i++)
            {
                h[i] += block[i];
            }
            EndPartial(h);
            EndPartial(h);
            EndPartial(h);
            return new[] { h[0], h[1] };
        }

        private static readonly int[] MixRotations = { 11, 32, 43, 31, 17, 28, 39, 57, 55, 54, 22, 46 };

        private static void Mix(ulong[] data, ulong[] s)
        {
            for (int i = 0; i < NumVars; i++)
            {
                s[i] += data[i];
                s[(i + 2) % NumVars] ^= s[(i + 10) % NumVars];
                s[(i + 11) % NumVars] ^= s[i];
                s[i] = Rot(s[i], MixRotations[i]);
                s[(i + 11) % NumVars] += s[(i + 1) % NumVars];
            }
        }

        private static readonly int[] EndRotations = { 44, 15, 34, 21, 38, 33, 10, 13, 38, 53, 42, 54 };

        private static void EndPartial(ulong[] h)
        {
            for (int i = 0; i < NumVars; i++)
            {
                h[(i + 11) % NumVars] += h[(i + 1) % NumVars];
                h[(i + 2) % NumVars] ^= h[(i + 11) % NumVars];
                h[(i + 1) % NumVars] = Rot(h[(i + 1) % NumVars], EndRotations[i]);
            }
        }
    }
}
