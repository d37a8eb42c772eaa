using System;
using System.IO;
using Xunit;

// The tests change the current folder, which the code reads its files from.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartAudio.Tests
{
    /// <summary>
    /// A new empty folder made the current folder for one test; the old one is restored after.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        private readonly string _previous = Environment.CurrentDirectory;

        public TestFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SmartAudioTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.CurrentDirectory = Path;
        }

        public string Path { get; private set; }

        public void Write(string name, string text)
        {
            File.WriteAllText(System.IO.Path.Combine(Path, name), text);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previous;
            Directory.Delete(Path, true);
        }
    }
}
