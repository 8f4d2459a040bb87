using System;
using System.IO;

namespace BidReader.Tests
{
    /// <summary>
    /// Gives each test a new folder of its own, removed after it.
    /// </summary>
    public abstract class TempDirTests : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "bidreader-" + Guid.NewGuid().ToString("N"));

        protected TempDirTests()
        {
            Directory.CreateDirectory(Dir);
        }

        public void Dispose()
        {
            Directory.Delete(Dir, true);
        }
    }
}
