// Stand-in for Microsoft SQL Server, for the service configuration step of 001_Gui: a TDS server
// on 127.0.0.1 that speaks the part of TDS 7.4 that System.Data.SqlClient uses under Mono
// (PRELOGIN without encryption, LOGIN7, SQL batch and RPC sp_executesql). It holds master and the
// databases it is given, refuses a login to any other database as a real server does, and answers
// the two statements that DbSetup.SqlServerOperations sends from that list: the count of databases
// of a name, and the server's collation. Any other statement gets an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServer
{
    public class TdsServer
    {
        public const string Collation = "SQL_Latin1_General_CP1_CI_AS";
        private const string CountStatement = "SELECT COUNT(*) FROM sys.databases WHERE name = @name";
        private const string CollationStatement = "SELECT CONVERT(nvarchar(128), SERVERPROPERTY('Collation'))";

        // Packet types (the first byte of each packet's header) and tokens of the replies.
        private const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Login7 = 0x10, PreLogin = 0x12;
        private const byte ColMetadata = 0x81, ErrorToken = 0xAA, LoginAck = 0xAD, Row = 0xD1, EnvChange = 0xE3, Done = 0xFD;
        private const byte Int4Type = 0x38, NVarCharType = 0xE7, NCharType = 0xEF;
        private const ushort DoneError = 0x0002, DoneCount = 0x0010;
        private const ushort SpExecuteSql = 10;
        private const int ReplyPacketSize = 4096;

        // SQL_Latin1_General_CP1_CI_AS on the wire: LCID 0x0409 with the case- and
        // accent-insensitive flags, then sort id 52.
        private static readonly byte[] CollationBytes = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpListener listener;
        private readonly HashSet<string> databases = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "master" };

        public TdsServer(int port, IEnumerable<string> databases)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.databases.UnionWith(databases);
        }

        /// <summary>
        /// The port listened on; the one the system chose when the server was made with port 0.
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public IEnumerable<string> Databases
        {
            get { return databases; }
        }

        /// <summary>
        /// Starts listening and serves each connection on its own background thread.
        /// </summary>
        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var stream = client.GetStream())
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                        var loggedIn = true;
                        switch (type)
                        {
                            case PreLogin:
                                WritePreLogin(reply);
                                break;
                            case Login7:
                                loggedIn = WriteLogin(reply, message);
                                break;
                            case SqlBatch:
                                WriteBatch(reply, message);
                                break;
                            case Rpc:
                                WriteRpc(reply, message);
                                break;
                            default:
                                return;
                        }
                        Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
                        if (!loggedIn)
                        {
                            return;
                        }
                    }
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
        }

        /// <summary>
        /// One message of the client, put together from its packets; null when the connection ends.
        /// </summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            do
            {
                if (!ReadFully(stream, header, header.Length))
                {
                    type = 0;
                    return null;
                }
                type = header[0];
                var body = new byte[((header[2] << 8) | header[3]) - header.Length];
                if (!ReadFully(stream, body, body.Length))
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        private static void Send(Stream stream, byte[] reply)
        {
            var offset = 0;
            byte packetId = 1;
            do
            {
                var length = Math.Min(ReplyPacketSize - 8, reply.Length - offset);
                var last = offset + length == reply.Length;
                var total = length + 8;
                stream.Write(new byte[] { Reply, (byte)(last ? 1 : 0), (byte)(total >> 8), (byte)total, 0, 0, packetId++, 0 }, 0, 8);
                stream.Write(reply, offset, length);
                offset += length;
            }
            while (offset < reply.Length);
            stream.Flush();
        }

        /// <summary>
        /// Options VERSION, ENCRYPTION (not supported, so the session stays in plain TDS), INSTOPT
        /// (the instance matches) and MARS (off), each as token, offset and length, then the data.
        /// </summary>
        private static void WritePreLogin(BinaryWriter reply)
        {
            var options = new[] { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            var offset = options.Length * 5 + 1;
            for (var i = 0; i < options.Length; i++)
            {
                reply.Write(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            reply.Write((byte)0xFF);
            foreach (var option in options)
            {
                reply.Write(option);
            }
        }

        /// <summary>
        /// Accepts any user into master or a database the server holds; false, after a login
        /// error, for any other database.
        /// </summary>
        private bool WriteLogin(BinaryWriter reply, byte[] login)
        {
            // The database's offset and length in characters lie at bytes 68 and 70 of LOGIN7.
            var database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
            if (database.Length == 0)
            {
                database = "master";
            }
            if (!databases.Contains(database))
            {
                WriteError(reply, 4060, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database));
                return false;
            }
            WriteToken(reply, EnvChange, w =>
            {
                w.Write((byte)1);
                WriteBVarChar(w, database);
                WriteBVarChar(w, "master");
            });
            WriteToken(reply, EnvChange, w =>
            {
                w.Write((byte)7);
                w.Write((byte)CollationBytes.Length);
                w.Write(CollationBytes);
                w.Write((byte)0);
            });
            WriteToken(reply, LoginAck, w =>
            {
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                WriteBVarChar(w, "SQL Server stand-in");
                w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            WriteDone(reply, 0, 0);
            return true;
        }

        private void WriteBatch(BinaryWriter reply, byte[] batch)
        {
            // ALL_HEADERS comes first; its first four bytes are its length.
            var headers = BitConverter.ToInt32(batch, 0);
            WriteAnswer(reply, Encoding.Unicode.GetString(batch, headers, batch.Length - headers), new Dictionary<string, string>());
        }

        /// <summary>
        /// sp_executesql, called by its procedure id: the statement, the declarations, then each
        /// value by name, all NVARCHAR or NCHAR.
        /// </summary>
        private void WriteRpc(BinaryWriter reply, byte[] rpc)
        {
            var position = BitConverter.ToInt32(rpc, 0);
            var nameLength = BitConverter.ToUInt16(rpc, position);
            if (nameLength != 0xFFFF || BitConverter.ToUInt16(rpc, position + 2) != SpExecuteSql)
            {
                WriteError(reply, 2812, 16, "The stand-in SQL Server runs no stored procedure but sp_executesql.");
                return;
            }
            position += 6;
            var values = new List<KeyValuePair<string, string>>();
            while (position < rpc.Length)
            {
                var name = Encoding.Unicode.GetString(rpc, position + 1, rpc[position] * 2);
                position += 1 + rpc[position] * 2 + 1;
                var type = rpc[position];
                if (type != NVarCharType && type != NCharType)
                {
                    WriteError(reply, 8016, 16, string.Format("The stand-in SQL Server takes only NVARCHAR parameters, not type 0x{0:X2}.", type));
                    return;
                }
                var maxLength = BitConverter.ToUInt16(rpc, position + 1);
                position += 1 + 2 + CollationBytes.Length;
                values.Add(new KeyValuePair<string, string>(name, maxLength == 0xFFFF ? ReadPlp(rpc, ref position) : ReadShortValue(rpc, ref position)));
            }
            WriteAnswer(reply, values[0].Value, values.Skip(2).ToDictionary(v => v.Key, v => v.Value, StringComparer.OrdinalIgnoreCase));
        }

        private static string ReadShortValue(byte[] data, ref int position)
        {
            var length = BitConverter.ToUInt16(data, position);
            position += 2;
            if (length == 0xFFFF)
            {
                return null;
            }
            var value = Encoding.Unicode.GetString(data, position, length);
            position += length;
            return value;
        }

        /// <summary>
        /// A value of nvarchar(max): its total length, then chunks, each after its length, up to an
        /// empty one.
        /// </summary>
        private static string ReadPlp(byte[] data, ref int position)
        {
            var total = BitConverter.ToUInt64(data, position);
            position += 8;
            if (total == ulong.MaxValue)
            {
                return null;
            }
            var value = new MemoryStream();
            int chunk;
            while ((chunk = BitConverter.ToInt32(data, position)) != 0)
            {
                value.Write(data, position + 4, chunk);
                position += 4 + chunk;
            }
            position += 4;
            return Encoding.Unicode.GetString(value.ToArray());
        }

        private void WriteAnswer(BinaryWriter reply, string statement, IDictionary<string, string> parameters)
        {
            statement = Regex.Replace(statement ?? string.Empty, @"\s+", " ").Trim();
            string name;
            if (statement.Equals(CountStatement, StringComparison.OrdinalIgnoreCase) && parameters.TryGetValue("@name", out name))
            {
                var count = name != null && databases.Contains(name) ? 1 : 0;
                WriteColumn(reply, Int4Type);
                reply.Write(Row);
                reply.Write(count);
            }
            else if (statement.Equals(CollationStatement, StringComparison.OrdinalIgnoreCase))
            {
                WriteColumn(reply, NVarCharType);
                reply.Write(Row);
                reply.Write((ushort)(Collation.Length * 2));
                reply.Write(Encoding.Unicode.GetBytes(Collation));
            }
            else
            {
                WriteError(reply, 40000, 16, "The stand-in SQL Server answers only the statements of the setup: " + statement);
                return;
            }
            WriteDone(reply, DoneCount, 1);
        }

        /// <summary>
        /// The metadata of a one-column result without a name: an int, or an nvarchar(128).
        /// </summary>
        private static void WriteColumn(BinaryWriter reply, byte type)
        {
            reply.Write(ColMetadata);
            reply.Write((ushort)1);
            reply.Write(0);
            reply.Write((ushort)0);
            reply.Write(type);
            if (type == NVarCharType)
            {
                reply.Write((ushort)256);
                reply.Write(CollationBytes);
            }
            reply.Write((byte)0);
        }

        private static void WriteError(BinaryWriter reply, int number, byte severity, string message)
        {
            WriteToken(reply, ErrorToken, w =>
            {
                w.Write(number);
                w.Write((byte)1);
                w.Write(severity);
                w.Write((ushort)message.Length);
                w.Write(Encoding.Unicode.GetBytes(message));
                WriteBVarChar(w, "SqlServer");
                WriteBVarChar(w, string.Empty);
                w.Write(1);
            });
            WriteDone(reply, DoneError, 0);
        }

        private static void WriteDone(BinaryWriter reply, ushort status, long rows)
        {
            reply.Write(Done);
            reply.Write(status);
            reply.Write((ushort)0);
            reply.Write(rows);
        }

        /// <summary>
        /// A token whose body follows its length in two bytes.
        /// </summary>
        private static void WriteToken(BinaryWriter reply, byte token, Action<BinaryWriter> body)
        {
            var content = new MemoryStream();
            body(new BinaryWriter(content, Encoding.Unicode));
            reply.Write(token);
            reply.Write((ushort)content.Length);
            reply.Write(content.ToArray());
        }

        private static void WriteBVarChar(BinaryWriter writer, string value)
        {
            writer.Write((byte)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
