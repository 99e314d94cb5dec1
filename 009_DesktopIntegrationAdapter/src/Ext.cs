/*
 * Converts 16- and 64-bit unsigned integers to and from byte arrays in a chosen byte order, and
 * moves raw bytes through streams for building and parsing WebSocket frames. Every conversion goes
 * through InOrder, which reverses the BitConverter bytes in place when the machine's byte order
 * differs from the one asked for.
 */
using System;
using System.IO;

namespace DesktopIntegration.Adapter
{
    /// <summary>Opcode of a WebSocket frame (RFC 6455).</summary>
    public enum Opcode : byte
    {
        CONT = 0x0,
        TEXT = 0x1,
        BINARY = 0x2,
        CLOSE = 0x8,
        PING = 0x9,
        PONG = 0xa
    }

    /// <summary>Whether a WebSocket frame is the final fragment of its message.</summary>
    public enum Fin : byte
    {
        MORE = 0x0,
        FINAL = 0x1
    }

    public enum ByteOrder
    {
        LITTLE,
        BIG
    }

    /// <summary>Byte and stream helpers of the WebSocket framing.</summary>
    public static class Ext
    {
        public static byte[] ToByteArrayInternally(this ushort value, ByteOrder order)
        {
            // On a little-endian machine, 0x1234 with BIG gives { 0x34, 0x12 } from BitConverter,
            // which is reversed to { 0x12, 0x34 }.
            return InOrder(BitConverter.GetBytes(value), order);
        }

        public static byte[] ToByteArrayInternally(this ulong value, ByteOrder order)
        {
            return InOrder(BitConverter.GetBytes(value), order);
        }

        public static ushort ToUInt16(this byte[] source, ByteOrder order)
        {
            // Clone because InOrder reverses in place, which would otherwise alter the caller's
            // array. source should hold exactly 2 bytes, since the whole array is reversed before
            // reading from index 0.
            return BitConverter.ToUInt16(InOrder((byte[])source.Clone(), order), 0);
        }

        public static ulong ToUInt64(this byte[] source, ByteOrder order)
        {
            return BitConverter.ToUInt64(InOrder((byte[])source.Clone(), order), 0);
        }

        /// <summary>Reads <paramref name="length"/> bytes, fewer if the stream ends first.</summary>
        public static byte[] ReadBytes(this Stream stream, int length)
        {
            byte[] buffer = new byte[length];
            int offset = 0;
            while (offset < length)
            {
                // Read may return fewer bytes than asked for, so loop until the buffer is filled;
                // 0 means the stream has ended.
                int read = stream.Read(buffer, offset, length - offset);
                if (read <= 0)
                    break;
                offset += read;
            }
            // Trimming lets callers detect a short read by checking Length.
            if (offset < length)
                Array.Resize(ref buffer, offset);
            return buffer;
        }

        /// <summary>Reads <paramref name="length"/> bytes in pieces of <paramref name="bufferLength"/>, fewer if the stream ends first.</summary>
        public static byte[] ReadBytes(this Stream stream, long length, int bufferLength)
        {
            using (MemoryStream result = new MemoryStream())
            {
                long left = length;
                while (left > 0)
                {
                    // The cast cannot overflow, since the value is at most bufferLength. An empty
                    // part means the stream has ended.
                    byte[] part = stream.ReadBytes((int)Math.Min(left, bufferLength));
                    result.Write(part, 0, part.Length);
                    if (part.Length == 0)
                        break;
                    left -= part.Length;
                }
                return result.ToArray();
            }
        }

        public static void WriteBytes(this Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        private static byte[] InOrder(byte[] bytes, ByteOrder order)
        {
            if (BitConverter.IsLittleEndian != (order == ByteOrder.LITTLE))
                Array.Reverse(bytes);
            return bytes;
        }
    }
}
