// Stands in for the CTI server's event channel (Galdevia OpenAPI, ECMA-323 ed4 CSTA XML over WebSocket) that
// DesktopIntegration.Adapter's WebSocket/WebSocketService connect to: a small WebSocket server on 127.0.0.1.
// It takes one connection, answers the RFC 6455 upgrade (the session id comes in the Sec-WebSocket-Key header),
// waits for the client's first frame (its "heartbeat"), then pushes the messages it was told to send as text frames
// (7-bit, 16-bit or 64-bit payload lengths as their size needs; split into continuation frames when FragmentSize is set),
// and keeps reading the client's masked frames. It stops by itself after lifetimeMs, or when the client goes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace CtiServer
{
    public class CtiWebSocketServer : IDisposable
    {
        private const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        private readonly TcpListener listener;
        private readonly int lifetimeMs;
        private readonly List<string> received = new List<string>();
        private readonly ManualResetEvent sent = new ManualResetEvent(false);
        private readonly ManualResetEvent finished = new ManualResetEvent(false);
        private IList<string> messages = new List<string>();
        private TcpClient client;
        private Thread thread;

        /// <param name="port">port on 127.0.0.1; 0 takes a free one</param>
        /// <param name="lifetimeMs">the server stops by itself after this time</param>
        public CtiWebSocketServer(int port = 0, int lifetimeMs = 20000)
        {
            this.lifetimeMs = lifetimeMs;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>The address a client connects to.</summary>
        public string Url { get { return "ws://127.0.0.1:" + Port + "/events"; } }

        /// <summary>Splits each message into frames of at most this many bytes (0: one frame per message).</summary>
        public int FragmentSize { get; set; }

        /// <summary>The value of the client's Sec-WebSocket-Key header (the client sends its session id there).</summary>
        public string SessionKey { get; private set; }

        /// <summary>The text frames the client sent, unmasked.</summary>
        public IList<string> Received { get { lock (received) return received.ToArray(); } }

        /// <summary>Set once every message has been written.</summary>
        public WaitHandle Sent { get { return sent; } }

        /// <summary>Set when the server has stopped.</summary>
        public WaitHandle Finished { get { return finished; } }

        /// <summary>
        /// The envelope the CTI server pushes: an XML declaration, then a root carrying the client session id, holding the events.
        /// </summary>
        public static string Envelope(string clientSessionId, params string[] events)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><events clientSessionId=\"" + SecurityElement.Escape(clientSessionId) + "\">"
                + string.Concat(events) + "</events>";
        }

        /// <summary>Starts listening; the messages are pushed in order once a client has connected.</summary>
        public void Start(params string[] messagesToSend)
        {
            messages = messagesToSend;
            listener.Start();
            thread = new Thread(Run) { IsBackground = true, Name = "CtiWebSocketServer" };
            thread.Start();
        }

        public void Stop()
        {
            try { listener.Stop(); } catch (SocketException) { }
            TcpClient c = client;
            if (c != null)
                c.Close();
        }

        public void Dispose()
        {
            Stop();
            if (thread != null)
                thread.Join(5000);
        }

        private void Run()
        {
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(lifetimeMs);
            try
            {
                while (!listener.Pending())
                {
                    if (DateTime.UtcNow > deadline)
                        return;
                    Thread.Sleep(20);
                }
                client = listener.AcceptTcpClient();
                client.ReceiveTimeout = lifetimeMs;
                NetworkStream stream = client.GetStream();

                string request = ReadHandshake(stream);
                SessionKey = Header(request, "Sec-WebSocket-Key");
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n"
                    + "Sec-WebSocket-Accept: " + AcceptKey(SessionKey) + "\r\n\r\n");
                stream.Write(reply, 0, reply.Length);

                // Push only after the client's first frame (its heartbeat) shows it is past the reply.
                client.ReceiveTimeout = 3000;
                try { ReadFrame(stream); } catch (IOException) { }
                client.ReceiveTimeout = Math.Max(1, (int)(deadline - DateTime.UtcNow).TotalMilliseconds);

                foreach (string message in messages)
                    WriteMessage(stream, Encoding.UTF8.GetBytes(message));
                sent.Set();

                while (DateTime.UtcNow < deadline && ReadFrame(stream))
                {
                }
            }
            catch (Exception exp)
            {
                if (!(exp is IOException || exp is SocketException || exp is ObjectDisposedException || exp is InvalidOperationException))
                    throw;
            }
            finally
            {
                if (client != null)
                    client.Close();
                try { listener.Stop(); } catch (SocketException) { }
                finished.Set();
            }
        }

        private static string ReadHandshake(Stream stream)
        {
            StringBuilder request = new StringBuilder();
            while (request.Length < 8192 && !request.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new IOException("The client closed the connection during the handshake.");
                request.Append((char)b);
            }
            return request.ToString();
        }

        private static string Header(string request, string name)
        {
            foreach (string line in request.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))
                    return line.Substring(name.Length + 1).Trim(' ', ':');
            }
            return string.Empty;
        }

        private static string AcceptKey(string key)
        {
            using (SHA1 sha1 = SHA1.Create())
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + WebSocketGuid)));
        }

        /// <summary>Reads one frame from the client; a text frame is kept. False when the client closes.</summary>
        private bool ReadFrame(Stream stream)
        {
            byte[] header = ReadExactly(stream, 2);
            int opcode = header[0] & 0x0f;
            bool masked = (header[1] & 0x80) != 0;
            long length = header[1] & 0x7f;
            if (length == 126)
                length = ReadBigEndian(ReadExactly(stream, 2));
            else if (length == 127)
                length = ReadBigEndian(ReadExactly(stream, 8));
            byte[] mask = masked ? ReadExactly(stream, 4) : null;
            byte[] payload = ReadExactly(stream, (int)length);
            for (int i = 0; masked && i < payload.Length; i++)
                payload[i] ^= mask[i % 4];
            // A close frame only ends the reading here, and no Close frame is sent back. Under RFC
            // 6455 a server answers a Close with its own Close before the connection ends.
            if (opcode == 0x8)
                return false;
            // Pings get no pong here, and continuation frames from the client are dropped, so a
            // fragmented text message keeps only its first frame. Under RFC 6455 a server answers
            // a ping with a pong and joins fragments into one message.
            if (opcode == 0x1)
            {
                lock (received)
                    received.Add(Encoding.UTF8.GetString(payload));
            }
            return true;
        }

        private void WriteMessage(Stream stream, byte[] payload)
        {
            int size = FragmentSize > 0 ? FragmentSize : Math.Max(payload.Length, 1);
            int offset = 0;
            do
            {
                int count = Math.Min(size, payload.Length - offset);
                bool final = offset + count >= payload.Length;
                WriteFrame(stream, offset == 0 ? 0x1 : 0x0, final, payload, offset, count);
                offset += count;
            }
            while (offset < payload.Length);
        }

        private static void WriteFrame(Stream stream, int opcode, bool final, byte[] payload, int offset, int count)
        {
            MemoryStream frame = new MemoryStream();
            frame.WriteByte((byte)((final ? 0x80 : 0) | opcode));
            if (count < 126)
            {
                frame.WriteByte((byte)count);
            }
            else if (count < 65536)
            {
                frame.WriteByte(126);
                frame.Write(BigEndian(count, 2), 0, 2);
            }
            else
            {
                frame.WriteByte(127);
                frame.Write(BigEndian(count, 8), 0, 8);
            }
            frame.Write(payload, offset, count);
            stream.Write(frame.ToArray(), 0, (int)frame.Length);
            stream.Flush();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                    throw new IOException("The client closed the connection.");
                offset += read;
            }
            return buffer;
        }

        private static byte[] BigEndian(long value, int size)
        {
            byte[] bytes = new byte[size];
            for (int i = size - 1; i >= 0; i--, value >>= 8)
                bytes[i] = (byte)value;
            return bytes;
        }

        private static long ReadBigEndian(byte[] bytes)
        {
            long value = 0;
            foreach (byte b in bytes)
                value = (value << 8) | b;
            return value;
        }
    }
}
