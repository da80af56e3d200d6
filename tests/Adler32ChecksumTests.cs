/*
 * Checks Adler32Checksum against a known value, checks that single-byte and buffered updates
 * agree, checks that Reset restores 1, and checks that bad ranges throw.
 */
using System;
using System.Text;
using App.Resources;
using Xunit;

namespace Tests
{
    public class Adler32ChecksumTests
    {
        [Fact]
        public void WikipediaGivesKnownValue()
        {
            var adler = new Adler32Checksum();
            adler.Update(Encoding.ASCII.GetBytes("Wikipedia"));
            Assert.Equal(0x11E60398L, adler.Value);
        }

        [Fact]
        public void ByteByByteMatchesBufferAcrossReductions()
        {
            // 9000 bytes span three summing blocks of 3800, 3800 and 1400, so the buffered path
            // takes the modulo 65521 step more than once before finishing.
            var data = new byte[9000];
            new Random(7).NextBytes(data);
            var whole = new Adler32Checksum();
            whole.Update(data, 0, data.Length);
            var single = new Adler32Checksum();
            foreach (byte b in data)
            {
                // Each byte is reduced right away on this path, which makes it the reference for
                // the blocked sums.
                single.Update(b);
            }
            Assert.Equal(single.Value, whole.Value);
        }

        [Fact]
        public void ResetBringsValueBackToOne()
        {
            var adler = new Adler32Checksum();
            adler.Update(Encoding.ASCII.GetBytes("Wikipedia"));
            adler.Reset();
            Assert.Equal(1L, adler.Value);
        }

        [Fact]
        public void OffsetOrLengthOutsideBufferThrows()
        {
            var adler = new Adler32Checksum();
            var data = new byte[4];
            Assert.Throws<ArgumentOutOfRangeException>(() => adler.Update(data, -1, 2));
            Assert.Throws<ArgumentOutOfRangeException>(() => adler.Update(data, 0, -1));
            // Offset 3 plus length 2 gives 5, past the length of 4, so this case trips the end
            // bound, not a negative argument.
            Assert.Throws<ArgumentOutOfRangeException>(() => adler.Update(data, 3, 2));
        }
    }
}
