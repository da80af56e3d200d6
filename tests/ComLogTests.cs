/*
 * Runs each test in its own temporary working folder so log.txt lands there, and checks that
 * ComLog writes one line when logging is on, writes nothing when it is off, and leaves the file
 * unlocked after a null entry.
 */
using System;
using System.IO;
using Braletix.Microcontroller;
using Xunit;

namespace Tests
{
    public class ComLogTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;
        private readonly string start = Directory.GetCurrentDirectory();

        public ComLogTests()
        {
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // LogComs is static, so it is cleared here or a later test would inherit true.
            Device.LogComs = false;
            Directory.SetCurrentDirectory(start);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LogsOneEncodedLineWhenOn()
        {
            Device.LogComs = true;
            new ComLog().LogEvent("AB 12");
            string[] lines = File.ReadAllLines("log.txt");
            Assert.Single(lines);
            Assert.Matches(@"^\$[0-9A-F]{2}\)[0-9A-F]{2}z[0-9A-F]{2}L[0-9A-F]{2}I[0-9A-F]{2}$", lines[0]);
        }

        [Fact]
        public void ReleasesTheFileWhenTheEntryFails()
        {
            Device.LogComs = true;
            new ComLog().LogEvent(null);
            // Opening with FileShare.None fails while any handle on log.txt is still open.
            using (File.Open("log.txt", FileMode.Open, FileAccess.Read, FileShare.None)) { }
        }

        [Fact]
        public void WritesNothingWhenOff()
        {
            Device.LogComs = false;
            new ComLog().LogEvent("AB 12");
            Assert.False(File.Exists("log.txt"));
        }
    }
}
