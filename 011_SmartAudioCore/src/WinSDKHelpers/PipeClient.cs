/*
 * Talks to a local named-pipe server in message mode, sending and receiving UTF-16 strings.
 * Connect must run before Send or Receive, since both use the stream it creates. IsPipeAvailable
 * can check first whether the server's pipe exists.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace SmartAudio.Core.WinSDKHelpers
{
    /// <summary>
    /// A client of a local named pipe in message mode: each Send writes one message, each Receive
    /// reads one, as UTF-16 text.
    /// </summary>
    public class PipeClient
    {
        /// <summary>
        /// Milliseconds Connect waits for the server before NamedPipeClientStream throws a
        /// TimeoutException.
        /// </summary>
        private const int ConnectTimeout = 2000;

        private readonly string _pipeName;
        private readonly int _bufferSize;
        private NamedPipeClientStream _pipe;

        public PipeClient(string pipeName, int bufferSize)
        {
            _pipeName = pipeName;
            _bufferSize = bufferSize;
        }

        /// <summary>
        /// True when a server has created the pipe on this machine.
        /// </summary>
        public static bool IsPipeAvailable(string pipeName)
        {
            try
            {
                return Array.Exists(Directory.GetFiles(@"\\.\pipe\"), name => string.Equals(Path.GetFileName(name), pipeName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Connect()
        {
            _pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut);
            _pipe.Connect(ConnectTimeout);
            // The read mode can only be set once the pipe is connected. Receive depends on message
            // mode, because IsMessageComplete is what marks where one message ends.
            _pipe.ReadMode = PipeTransmissionMode.Message;
        }

        public void Send(string message)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(message);
            _pipe.Write(bytes, 0, bytes.Length);
            _pipe.Flush();
        }

        public string Receive()
        {
            using (MemoryStream message = new MemoryStream())
            {
                byte[] buffer = new byte[_bufferSize];
                // Reads chunks of _bufferSize bytes until the message is complete, so a message
                // longer than the buffer takes several reads. For example, 3000 bytes with a
                // 1024-byte buffer take three reads.
                do
                {
                    int read = _pipe.Read(buffer, 0, buffer.Length);
                    message.Write(buffer, 0, read);
                }
                while (!_pipe.IsMessageComplete);

                return Encoding.Unicode.GetString(message.ToArray());
            }
        }
    }
}
