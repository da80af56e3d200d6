/*
 * Turns an integer id, offset and size into text by reading a masked byte range of an embedded
 * resource, and caches the result per id. Each call runs under one lock that also guards the
 * lazily created cache. On a miss, the code reads the whole resource and unmasks the offset and
 * size. It then XORs the bytes with a seeded pseudo-random stream and decodes them as UTF-16.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;

namespace App.Resources
{
    //取附加文件二进制内容公共方法
    internal static class ResourceStringLoader
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache = null;
        #region 取附加文件二进制内容公共方法
        /// <summary>
        /// 取附加文件二进制内容公共方法
        /// </summary>
        internal static string LoadString(int id, int offset, int size)
        {
            lock (SyncRoot)
            {
                // This value is both the cache key and the Random seed, so changing the constant
                // changes both. Offset and size are not part of the key, so a cached id returns
                // its stored text whatever they are.
                int key = id ^ 1693234475;
                //文件已经读取过，就直接返回
                if (Cache != null && Cache.ContainsKey(key))
                    return Cache[key];

                Assembly asm = Assembly.GetExecutingAssembly();
                using (Stream stream = asm.GetManifestResourceStream("6283b081c0e847148379a4fc934237e4"))
                {
                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                    int srcOffset = offset;
                    byte[] token = asm.GetName().GetPublicKeyToken();
                    // An 8-byte strong-name token is split into two ints, and both are XORed into
                    // the offset. Re-signing with another key therefore moves where bytes are
                    // read. If the two halves are equal, they cancel and the offset is used as
                    // given.
                    if (token != null && token.Length == 8)
                    {
                        int tokenLow = BitConverter.ToInt32(token, 0);
                        int tokenHigh = BitConverter.ToInt32(token, 4);
                        srcOffset = srcOffset ^ tokenLow ^ tokenHigh;
                    }
                    else { srcOffset = srcOffset ^ 1932437292; }

                int length = size ^ 1444107305;
                byte[] buffer = new byte[length];
                int index = 0;
                for (int i = srcOffset; i < srcOffset + length; i++)
                {
                    buffer[index++] = data[i];
                }
                //异或解出真正的数据
                byte[] mask = new byte[length];
                // A Random seeded with the same key yields the same mask on each call, so XORing
                // again restores the stored bytes.
                Random random = new Random(key);
                random.NextBytes(mask);
                for (int i = 0; i < length; i++)
                {
                    buffer[i] ^= mask[i];
                }
                // Encoding.Unicode is UTF-16 little-endian, two bytes per character, so a
                // five-character string needs a length of 10.
                string result = Encoding.Unicode.GetString(buffer);
                // Caching happens only after a successful decode. A negative length or an
                // out-of-range span throws earlier and leaves nothing cached.
                if (Cache == null) { Cache = new Dictionary<int, string>(); }
                Cache.Add(key, result);
                return result;
            }
            }
        }
        #endregion
    }
}
