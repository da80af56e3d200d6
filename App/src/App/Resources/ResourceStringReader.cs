/*
 * Decodes masked UTF-16 text from its own embedded resource in the same way as
 * ResourceStringLoader, but with different constants and a separate lock and cache, so the two
 * classes never share entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;

namespace App.Resources
{
    //取附加文件二进制内容公共方法
    internal static class ResourceStringReader
    {
        private static readonly object SyncRoot = new object();
        private static Dictionary<int, string> Cache = null;
        #region 取附加文件二进制内容公共方法
        /// <summary>
        /// 取附加文件二进制内容公共方法
        /// </summary>
        internal static string ReadString(int id, int offset, int size)
        {
            lock (SyncRoot)
            {
                // The XORed id is both the cache key and the Random seed, so on a cache hit the
                // offset and size are ignored.
                int key = id ^ 1722892621;
                //文件已经读取过，就直接返回
                if (Cache != null && Cache.ContainsKey(key))
                    return Cache[key];

                Assembly asm = Assembly.GetExecutingAssembly();
                using (Stream stream = asm.GetManifestResourceStream("7c3fc7983f64481a83c6eb9a6ac257d7"))
                {
                    // The whole resource is loaded on every cache miss, even though only length
                    // bytes starting at srcOffset are used.
                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                    int srcOffset = offset;
                    byte[] token = asm.GetName().GetPublicKeyToken();
                    // Only an 8-byte public key token feeds the offset. Without one, the offset is
                    // unmasked with a fixed constant instead.
                    if (token != null && token.Length == 8)
                    {
                        int tokenLow = BitConverter.ToInt32(token, 0);
                        int tokenHigh = BitConverter.ToInt32(token, 4);
                        srcOffset = srcOffset ^ tokenLow ^ tokenHigh;
                    }
                    else { srcOffset = srcOffset ^ 2084224236; }

                int length = size ^ 985171570;
                byte[] buffer = new byte[length];
                int index = 0;
                // The copy indexes data directly, so a span past the end of the resource raises
                // IndexOutOfRangeException before anything is cached.
                for (int i = srcOffset; i < srcOffset + length; i++)
                {
                    buffer[index++] = data[i];
                }
                //异或解出真正的数据
                byte[] mask = new byte[length];
                Random random = new Random(key);
                random.NextBytes(mask);
                for (int i = 0; i < length; i++)
                {
                    buffer[i] ^= mask[i];
                }
                string result = Encoding.Unicode.GetString(buffer);
                if (Cache == null) { Cache = new Dictionary<int, string>(); }
                Cache.Add(key, result);
                return result;
            }
            }
        }
        #endregion
    }
}
