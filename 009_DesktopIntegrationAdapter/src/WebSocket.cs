/*
 * Implements the client side of the WebSocket protocol over a TcpClient, wrapped in an SslStream
 * when the scheme is wss. The constructor accepts only ws or wss URLs. Connect must run first: it
 * opens the socket, sends the HTTP upgrade request, checks the status line and sets the flag that
 * Send and Receive require. Send turns a string into one masked, final UTF-8 text frame. Receive
 * reads one frame at a time and collects text and continuation payloads in a field shared across
 * calls until a final frame completes the message. Close disposes the streams and the client.
 */
using System;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;

namespace DesktopIntegration.Adapter
{
    public class WebSocket
    {
        #region Private Fields

        /// <summary>
        /// Set to true only after the server answers with a 101 status line; Send and Receive throw
        /// HandshakeNotComplete while it is false.
        /// </summary>
        private Boolean handshakeComplete = false;

        private Uri mUrl;
        private TcpClient mClient;
        private Stream mStream;
        private Dictionary<string, string> mHeaders;

        /// <summary>
        /// Connect assigns fSslStream for wss and mStream for ws, and isSecuredmode tells Send and
        /// Receive which of the two to use.
        /// </summary>
        private SslStream fSslStream;

        private bool isSecuredmode;


        //Will be used in case of fragmentation. So that it holds restored data without any fragmentation frame
        private Byte[] NonFragmentedData;
        #endregion Private Fields

        #region Public Constructors

        public WebSocket(Uri url)
        {
            mUrl = url;
            String protocol = mUrl.Scheme;
            if (!protocol.Equals("ws") && !protocol.Equals("wss"))
                throw new WebSocketServiceException("Unsupported protocol: " + protocol, WebSocketServiceExceptionType.UnsupportedProtocol);
        }
        #endregion Public Constructors

        #region Methods
        /// <summary>
        /// The dictionary reference is kept, not copied, and each pair is written as a "Key: Value"
        /// line after the fixed upgrade headers on every later Connect.
        /// </summary>
        public void SetHeaders(Dictionary<String, String> headers)
        {
            mHeaders = headers;
        }

        /// <summary>
        /// Can be called again on the same object to reconnect: it opens a new TcpClient, redoes
        /// TLS for wss, resends the upgrade request and returns true; every failure is thrown
        /// rather than returned as false.
        /// </summary>
        public Boolean Connect()
        {
            String connectRequestStr = string.Empty;

            String host = mUrl.DnsSafeHost;
            String relativePath = mUrl.PathAndQuery;
            // The Origin header always uses http and the bare host, with no port, even for wss.
            String origin = "http://" + host;

            mClient = CreateSocket(mUrl);

            if (mUrl.Scheme == "wss")
            {
                isSecuredmode = true;
                // Setting ServicePointManager changes process-wide defaults for HttpWebRequest
                // traffic; the callback passed to the SslStream constructor is the one that checks
                // this connection's server certificate.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(Utilities.CertificateValidationCallback);
                ServicePointManager.Expect100Continue = false;
                fSslStream = new SslStream(mClient.GetStream(), false, new RemoteCertificateValidationCallback(Utilities.CertificateValidationCallback), null);

                // The host name is the TLS target name, so it is sent for server name indication
                // and drives the name-mismatch result passed to the validation callback.
                fSslStream.AuthenticateAsClient(host);
            }
            else
            {
                isSecuredmode = false;
                mStream = mClient.GetStream();
            }
            // Appends the connected remote port to the Host header unless it is 80, so a wss
            // connection on 443 sends "host:443" while ws on 80 sends the bare host.
            if (mClient != null
                 && mClient.Client != null
                 && mClient.Client.RemoteEndPoint != null
                 && mClient.Client.RemoteEndPoint is IPEndPoint)
            {
                Int32 port = ((IPEndPoint)mClient.Client.RemoteEndPoint).Port;
                if (port != 80)
                {
                    host = host + ":" + port;
                }
            }

            StringBuilder builder = new StringBuilder();
            if (mHeaders != null)
            {
                foreach (KeyValuePair<string, string> pair in mHeaders)
                {
                    builder.Append(pair.Key + ": " + pair.Value + "\r\n");
                }
            }

            // Only version 13 and the upgrade headers are fixed here; any key header comes from
            // SetHeaders, and the final empty line ends the request.
            connectRequestStr = "GET " + relativePath + " HTTP/1.1\r\n" +
                                "Sec-WebSocket-Version: 13\r\n" +
                                "Upgrade: WebSocket\r\n" +
                                "Connection: Upgrade\r\n" +
                                "Host: " + host + "\r\n" +
                                "Origin: " + origin + "\r\n" + builder.ToString() + "\r\n";

            Byte[] byteConnectRequest = Encoding.UTF8.GetBytes(connectRequestStr);

            if (!(mUrl.Scheme == "wss"))
            {
                mStream.Write(byteConnectRequest, 0, byteConnectRequest.Length);
                // Only the first response line is compared, as an exact string; the remaining
                // response headers are read and dropped by ReadHandshakeStatusLine.
                String handshakeResponse = ReadHandshakeStatusLine(mStream);

                if (!handshakeResponse.Equals("HTTP/1.1 101 Switching Protocols"))
                    throw new WebSocketServiceException("Invalid handshake response. Header 1 :" + handshakeResponse, WebSocketServiceExceptionType.InvalidHandshakeResponse);
            }
            else
            {
                fSslStream.Write(byteConnectRequest, 0, byteConnectRequest.Length);
                String handshakeResponse = ReadHandshakeStatusLine(fSslStream);

                if (!handshakeResponse.Equals("HTTP/1.1 101 Switching Protocols"))
                    throw new WebSocketServiceException("Invalid handshake response. Header 1 :" + handshakeResponse, WebSocketServiceExceptionType.InvalidHandshakeResponse);
            }
            handshakeComplete = true;
            return handshakeComplete;
        }

        /// <summary>
        /// The handshake check sits inside the try, so that failure too reaches the caller wrapped
        /// as ErrorWritingDataToStream, with the original exception as the inner one.
        /// </summary>
        public void Send(String str)
        {
            try
            {
                if (!this.handshakeComplete)
                    throw new WebSocketServiceException("Cannot send data without Handshake", WebSocketServiceExceptionType.HandshakeNotComplete);

                Byte[] sendBuffer = Encoding.UTF8.GetBytes(str);
                Byte[] bytesToSend = GetWebSocketDataFrameToSend(sendBuffer);

                if (isSecuredmode)
                {
                    fSslStream.Write(bytesToSend, 0, bytesToSend.Length);
                    fSslStream.Flush();
                }
                else
                {
                    mStream.Write(bytesToSend, 0, bytesToSend.Length);
                    mStream.Flush();
                }
            }
            catch (Exception exp)
            {
                throw new WebSocketServiceException("Error while writing data to be sent over the web socket", exp, WebSocketServiceExceptionType.ErrorWritingDataToStream);
            }
        }

        /// <summary>
        /// Builds one client frame. Payloads under 126 bytes put their length in the 7-bit field;
        /// up to 65535 bytes use 126 plus a 2-byte big-endian length; larger payloads use 127 plus
        /// 8 bytes. For example, 300 bytes gives 126 followed by 0x01 0x2C. The payload array is
        /// masked in place.
        /// </summary>
        private byte[] GetWebSocketDataFrameToSend(Byte[] sendBuffer)
        {
            //Framing of the data to be sent.
            Int64 frameLength = Convert.ToInt64(sendBuffer.Length);
            Byte payloadLengthBit = frameLength < 126 ? 
                (Byte)frameLength : frameLength < 65536 ? (Byte)126 : (Byte)127;
            Byte[] extPayloadLengthBit = payloadLengthBit < 126 ? new Byte[0] : 
                payloadLengthBit == 126 ? 
                    Ext.ToByteArrayInternally((UInt16)frameLength, ByteOrder.BIG) : 
                    Ext.ToByteArrayInternally((UInt64)frameLength, ByteOrder.BIG);

            using (MemoryStream ms = new MemoryStream())
            {
                //FIN	   1bit	indicates that this is the final fragment in a message
                //RSV	   1bit   MUST be 0
                //RSV	   2bit   MUST be 0
                //Opcode 4bit   0x1 denotes the character data
                //Mask	   1bit
                //Payload  7bit
                int headerframe = 1;
                // Worked trace for a 5-byte payload: FIN gives 1; three shifts for the RSV bits
                // give 8; shift 4 and add opcode 1 gives 129 (0x81); shift 1 and add the mask bit
                // gives 259; shift 7 and add 5 gives 33157, which is written as the bytes 0x81
                // 0x85.
                headerframe = headerframe << 1;
                headerframe = headerframe << 1;
                headerframe = headerframe << 1;
                headerframe = (headerframe << 4) + 1;
                headerframe = (headerframe << 1) + 1;
                headerframe = (headerframe << 7) + payloadLengthBit;


                //Writing Header
                ms.Write(Ext.ToByteArrayInternally((UInt16)headerframe, ByteOrder.BIG), 0, 2);

                // The extended length bytes are written only when the 7-bit field holds 126 or
                // 127.
                if (payloadLengthBit > 125)
                {
                    ms.Write(extPayloadLengthBit, 0, extPayloadLengthBit.Length);
                }

                //Writing masking key
                Byte[] maskingKey = createMaskingKey();
                ms.Write(maskingKey, 0, maskingKey.Length);

                //Writing the Payload Data
                for (Int64 i = 0; i < sendBuffer.LongLength; i++)
                {
                    // Masks each payload byte by XOR with key byte i mod 4, so byte 5 uses key[1];
                    // the server removes the mask by repeating the XOR.
                    sendBuffer[i] = (Byte)(sendBuffer[i] ^ maskingKey[i % 4]);
                }

                // An empty payload writes only the header and the masking key. Payloads of 65536
                // bytes or more go through Ext.WriteBytes instead of a single Write.
                if (payloadLengthBit > 0)
                {
                    if (payloadLengthBit < 127)
                    {
                        ms.Write(sendBuffer, 0, sendBuffer.Length);
                    }
                    else
                    {
                        Ext.WriteBytes(ms, sendBuffer);
                    }
                }
                // MemoryStream.ToArray still returns the written bytes after Close.
                ms.Close();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// This method creates 32 bit random value as mentioned in RFC
        /// </summary>
        private static byte[] createMaskingKey()
        {
            //Masking key = Int32 == 32bits 
            byte[] key = new byte[4];
            // Each frame gets four fresh random bytes from the cryptographic generator.
            using (RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider())
            {
                rand.GetBytes(key);
            }
            return key;
        }

        /// <summary>
        /// Reads one byte at a time up to the blank line that ends the HTTP response headers, so no
        /// frame bytes after them are consumed and the next read starts at the first frame. It
        /// returns the first line only. If the stream ends early, it returns whatever arrived,
        /// possibly an empty string, which fails the status comparison.
        /// </summary>
        private static String ReadHandshakeStatusLine(Stream stream)
        {
            List<Byte> bytes = new List<Byte>();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                bytes.Add((Byte)b);
                int n = bytes.Count;
                if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
                    break;
            }
            String response = Encoding.UTF8.GetString(bytes.ToArray());
            int end = response.IndexOf("\r\n");
            return end >= 0 ? response.Substring(0, end) : response;
        }

        /// <summary>
        /// Returns one complete text message, or String.Empty when the frame read was a non-final
        /// fragment or any opcode other than text or continuation.
        /// </summary>
        public String Receive()
        {
            try
            {
                if (!this.handshakeComplete)
                    throw new WebSocketServiceException("Cannot receive data without Handshake", WebSocketServiceExceptionType.HandshakeNotComplete);

                if (this.isSecuredmode)
                {
                    // Read the header of the WebSocket frame as the first 2 bytes.
                    Byte[] frameHeader = Ext.ReadBytes(fSslStream, 2);
                    if (frameHeader.Length != 2)
                        throw new WebSocketServiceException("The header part of a frame cannot be read from the data source.", WebSocketServiceExceptionType.ErrorReadingDataFromStream);

                    return ConvertByteArrayToUTF8String(GetDataFromWebSocketFrame(frameHeader, fSslStream));
                }

                Byte[] header = Ext.ReadBytes(mStream, 2);
                if (header.Length != 2)
                    throw new WebSocketServiceException("The header part of a frame cannot be read from the data source.", WebSocketServiceExceptionType.ErrorReadingDataFromStream);

                return ConvertByteArrayToUTF8String(GetDataFromWebSocketFrame(header, mStream));

            }
            catch (Exception exp)
            {
                // Every failure, including a missing handshake, is rethrown with type
                // ErrorReadingDataFromStream and the original stack trace as its message.
                throw new WebSocketServiceException(exp.StackTrace, WebSocketServiceExceptionType.ErrorReadingDataFromStream);
            }
        }

        /// <summary>
        /// Parses a frame after its 2-byte header. For example, header bytes 0x81 0x05 give opcode
        /// 1, FIN set and a payload length of 5, with no extended length bytes to read.
        /// </summary>
        private byte[] GetDataFromWebSocketFrame(Byte[] header, Stream stream)
        {
            // Extract opcode.
            Opcode opcode = (Opcode)(byte)(header[0] & 0x0f);
            // Extract fin.
            Fin fin = (header[0] & 0x80) == 0x80 ? Fin.FINAL : Fin.MORE;
            // Extract payload length.
            byte payloadLength = (byte)(header[1] & 0x7f);
            // Read the extended payload length if it exists.
            int extpayloadLength = payloadLength < 126 ? 0 : payloadLength == 126 ? 2 : 8;
            Byte[] bytesOfExtPayloadLength = extpayloadLength > 0 ? Ext.ReadBytes(stream, extpayloadLength) : new Byte[0];
            if (extpayloadLength > 0 && bytesOfExtPayloadLength.Length != extpayloadLength)
                throw new WebSocketServiceException("The \'Extended Payload Length\' of a frame cannot be read from the data source.", WebSocketServiceExceptionType.UnsupportedScheme);

            // The length comes from the 7-bit field, or from the 2- or 8-byte big-endian value
            // read above when that field is 126 or 127.
            UInt64 length = payloadLength < 126 ? payloadLength :
                payloadLength == 126 ? Ext.ToUInt16(bytesOfExtPayloadLength, ByteOrder.BIG) : Ext.ToUInt64(bytesOfExtPayloadLength, ByteOrder.BIG);

            Byte[] buffer = null;
            if (length > 0)
            {
                // An 8-byte length above Int64.MaxValue is rejected before any payload is read.
                if (payloadLength > 126 && length > Int64.MaxValue)
                    throw new WebSocketServiceException("The \'Payload Data\' length is greater than the allowable length.", WebSocketServiceExceptionType.UnsupportedScheme);

                // Frames with an 8-byte length use the three-argument Ext.ReadBytes overload with
                // an Int64 count; the others read the length as an Int32 in one call.
                buffer = (payloadLength > 126) ?
                    Ext.ReadBytes(stream, (Int64)length, 1024) :
                    Ext.ReadBytes(stream, (Int32)length);

                // A short read, such as the stream ending in mid-payload, throws instead of
                // returning partial data.
                if (buffer.LongLength != (Int64)length)
                    throw new WebSocketServiceException("The \'Payload Data\' of a frame cannot be read from the data source.", WebSocketServiceExceptionType.UnsupportedScheme);
            }
            else
            {
                buffer = new byte[0];
            }

            //Collect Framing data
            //Opcode 0 is continuation frame
            if (opcode == Opcode.TEXT || (Byte)opcode == 0)
            {
                if (NonFragmentedData == null)
                    NonFragmentedData = new byte[0];

                // Joins the new payload after the earlier fragments; for example, fragments of 3
                // and 2 bytes become one 5-byte array.
                Byte[] temp = new byte[NonFragmentedData.Length + buffer.Length];
                Buffer.BlockCopy(NonFragmentedData, 0, temp, 0, NonFragmentedData.Length);
                Buffer.BlockCopy(buffer, 0, temp, NonFragmentedData.Length, buffer.Length);
                NonFragmentedData = temp;
            }

            //if FIN =1 then it is the final frame, Non Fragmentation means we have received the complete data; Fragmentation-Final means last fragmneted data
            if (fin == Fin.FINAL)
            {
                if (opcode == Opcode.TEXT || (Byte)opcode == 0)
                {
                    Byte[] FullFrameData = new byte[NonFragmentedData.Length];
                    NonFragmentedData.CopyTo(FullFrameData, 0);
                    NonFragmentedData = null;
                    return FullFrameData;
                }
            }
            return null;
        }

        private String ConvertByteArrayToString(Byte[] input)
        {
            ASCIIEncoding enc = new ASCIIEncoding();
            return enc.GetString(input);
        }

        /// <summary>
        /// Turns the null that GetDataFromWebSocketFrame returns for incomplete or non-text frames
        /// into String.Empty.
        /// </summary>
        private String ConvertByteArrayToUTF8String(Byte[] input)
        {
            if (input != null)
            {
                UTF8Encoding enc = new UTF8Encoding();
                return enc.GetString(input);
            }
            return String.Empty;
        }

        /// <summary>
        /// Each field is set to null after disposal, so a second call does nothing.
        /// </summary>
        public void Close()
        {
            if (fSslStream != null)
            {
                fSslStream.Dispose();
                fSslStream = null;
            }
            if (mClient != null)
            {
                if (mStream != null)
                    mStream.Dispose();
                mClient.Close();
                mStream = null;
                mClient = null;
            }
        }

        /// <summary>
        /// When the URL carries no port, Uri.Port is not positive, and 443 for wss or 80 for ws is
        /// chosen instead.
        /// </summary>
        private static TcpClient CreateSocket(Uri url)
        {
            String scheme = url.Scheme;
            String host = url.DnsSafeHost;
            int port = url.Port;

            if (port <= 0)
            {
                if (scheme.Equals("wss"))
                {
                    port = 443;
                }
                else if (scheme.Equals("ws"))
                {
                    port = 80;
                }
                else
                {
                    throw new WebSocketServiceException("Unsupported scheme: " + scheme, WebSocketServiceExceptionType.UnsupportedScheme);
                }
            }

            try
            {
                // The TcpClient constructor resolves the host and connects at once; any failure is
                // wrapped as UnableToConnect, with the host and port in the message.
                return new TcpClient(host, port);
            }
            catch (Exception exp)
            {
                throw new WebSocketServiceException("Exception while creating socket to connect to host : " + host + " and port : " + port, exp, WebSocketServiceExceptionType.UnableToConnect);
            }
        }
        #endregion Methods
    }
}
