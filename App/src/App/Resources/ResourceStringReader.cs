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
        private static readonly object oLock = new object();
        private static Dictionary<int, string> sFiles = null;
        #region 取附加文件二进制内容公共方法
        /// <summary>
        /// 取附加文件二进制内容公共方法
        /// </summary>
        internal static string ReadString(int fId, int offset, int length)
        {
            // The cache check, the read and the Add all run under one lock. Without it, two
            // threads could both miss the cache and then both Add the same key, and the second Add
            // would throw.
            lock (oLock)
            {
                int md5 = fId ^ 1722892621;
                //文件已经读取过，就直接返回
                if (sFiles != null && sFiles.ContainsKey(md5))
                    return sFiles[md5];

                Assembly asm = Assembly.GetExecutingAssembly();
                using (Stream stream = asm.GetManifestResourceStream("7c3fc7983f64481a83c6eb9a6ac257d7"))
                {
                    byte[] bts0 = new byte[stream.Length];
                    stream.Read(bts0, 0, Convert.ToInt32(stream.Length));
                    int offset0 = offset;
                    // Stored offsets only hold for the key the assembly is signed with. Without an
                    // eight-byte token, the fixed constant applies.
                    byte[] pk1 = asm.GetName().GetPublicKeyToken();
                    if (pk1 != null && pk1.Length == 8)
                    {
                        int a = BitConverter.ToInt32(pk1, 0);
                        int b = BitConverter.ToInt32(pk1, 4);
                        offset0 = offset0 ^ a ^ b;
                    }
                    else { offset0 = offset0 ^ 2084224236; }

                // These bytes are decoded with Encoding.Unicode at two bytes per character, so an
                // odd length leaves a stray last byte.
                int length0 = length ^ 985171570;
                byte[] bts = new byte[length0];
                int k = 0;
                for (int i = offset0; i < offset0 + length0; i++)
                {
                    bts[k++] = bts0[i];
                }
                //异或解出真正的数据
                byte[] bxzs = new byte[length0];
                Random rd = new Random(md5);
                rd.NextBytes(bxzs);
                for (int i = 0; i < length0; i++)
                {
                    bts[i] ^= bxzs[i];
                }
                string s = Encoding.Unicode.GetString(bts);
                if (sFiles == null) { sFiles = new Dictionary<int, string>(); }
                sFiles.Add(md5, s);
                return s;
            }
            }
        }
        #endregion
    }
}
