/*
 * Computes an Adler-32 checksum over bytes fed in one at a time or as buffer slices, keeping the
 * running state in a single packed uint. Calls to Update accumulate onto each other until Reset
 * restores the initial value, and Value reads the current result at any point.
 */
using System;

namespace App.Resources
{
    internal class Adler32Checksum : IChecksum
    {
        private static readonly uint Base;
        private uint checksum;
        public Adler32Checksum()
        {
            Reset();
        }
        static Adler32Checksum()
        {
            Base = 65521u;
        }
        public long Value
        {
            get
            {
                return checksum;
            }
        }
        public void Reset()
        {
            // Starting at 1 (b = 1, n = 0) means a checksum over no bytes is 1.
            checksum = 1u;
        }
        public void Update(int bval)
        {
            // The low 16 bits hold the running byte sum b, and the high 16 bits hold n, the sum of
            // every b so far.
            uint b = checksum & 65535u;
            uint n = checksum >> 16;
            // Only the low 8 bits of bval count, so an input of -1 adds 255.
            b = (uint)(b + (bval & 255)) % Base;
            n = (b + n) % Base;
            checksum = (n << 16) + b;
        }
        public void Update(byte[] buffer)
        {
            Update(buffer, 0, buffer.Length);
        }
        public void Update(byte[] buf, int off, int len)
        {
            if (buf == null)
            {
                throw new ArgumentNullException(ResourceStringLoader.LoadString(72212864, -756617800, 1354479458));
            }
            if (off < 0 || len < 0 || off + len > buf.Length)
            {
                throw new ArgumentOutOfRangeException();
            }
            uint b = checksum & 65535u;
            uint n = checksum >> 16;
            while (len > 0)
            {
                // Reducing modulo Base only once per block of at most 3800 bytes keeps n, which
                // grows fastest, from overflowing uint between reductions.
                int count = 3800;
                if (count > len)
                {
                    count = len;
                }
                len -= count;
                while (--count >= 0)
                {
                    b += buf[off++];
                    n += b;
                }
                b %= Base;
                n %= Base;
            }
            checksum = n << 16 | b;
        }
    }
}
