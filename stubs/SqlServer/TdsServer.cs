// Part of the SQL Server stand-in: the TDS side. Pre-login without encryption, LOGIN7 into one of
// the databases, SQL batches answered with result sets or an error; one thread a connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public class TdsServer
    {
        /// <summary>
        /// Every reply is cut into packets of this fixed size, and the login reports it as the
        /// packet size whatever the client asked for, whereas SQL Server takes the size the client
        /// requests in LOGIN7.
        /// </summary>
        private const int PacketSize = 4096;
        private const byte IntN = 0x26, GuidN = 0x24, BitN = 0x68, DateTimeN = 0x6F, NVarChar = 0xE7, VarBinary = 0xA5;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        private readonly string dataDir;
        private TcpListener listener;

        public TdsServer(string dataDir)
        {
            this.dataDir = dataDir;
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Listens on loopback; port 0 takes a free one.
        /// </summary>
        public void Start(int port)
        {
            // Only loopback connections are accepted, unlike SQL Server, which can listen on other
            // interfaces.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            SqliteConnection db = null;
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        if (type == 0x12)
                            Send(stream, PreLoginReply());
                        else if (type == 0x10)
                        {
                            // Any user name and password; the database is the Initial Catalog.
                            string database = Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, 68), BitConverter.ToUInt16(message, 70) * 2);
                            if (database.Length == 0)
                                database = "master";
                            // Each login gets its own in-memory database rebuilt from the script,
                            // so writes are seen only on that connection and vanish when it
                            // closes, unlike SQL Server, where connections share one database.
                            db = SqlBatch.Open(dataDir, database);
                            Send(stream, Reply(w =>
                            {
                                if (db == null)
                                    WriteError(w, 4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                                else
                                    WriteLogin(w, database);
                            }));
                            if (db == null)
                                return;
                        }
                        else if (type == 0x01)
                        {
                            int headers = BitConverter.ToInt32(message, 0);
                            string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
                            Send(stream, Reply(w => WriteBatch(w, db, sql)));
                        }
                        else
                            Send(stream, Reply(w => WriteError(w, 40000, 16, "The SQL Server stand-in takes SQL batches only.")));
                    }
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadExactly(stream, header))
                    return null;
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadExactly(stream, body))
                    return null;
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                    return false;
            }
            return true;
        }

        private static void Send(Stream stream, byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(PacketSize - 8, payload.Length - offset);
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + length == payload.Length ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < payload.Length);
        }

        private static byte[] Reply(Action<BinaryWriter> write)
        {
            MemoryStream buffer = new MemoryStream();
            write(new BinaryWriter(buffer, Encoding.Unicode));
            return buffer.ToArray();
        }

        private static byte[] PreLoginReply()
        {
            // VERSION at offset 11 (6 bytes), ENCRYPTION at 17 (1 byte: not supported), end of table.
            return new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 10, 50, 0x06, 0x40, 0, 0, 0x02 };
        }

        private static void WriteLogin(BinaryWriter w, string database)
        {
            WriteToken(w, 0xE3, t => { t.Write((byte)1); WriteBVarChar(t, database); WriteBVarChar(t, "master"); });
            WriteToken(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)Collation.Length); t.Write(Collation); t.Write((byte)0); });
            WriteToken(w, 0xE3, t => { t.Write((byte)4); WriteBVarChar(t, PacketSize.ToString()); WriteBVarChar(t, PacketSize.ToString()); });
            WriteToken(w, 0xAD, t =>
            {
                t.Write((byte)1);
                t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                WriteBVarChar(t, "SQL Server stand-in");
                t.Write(new byte[] { 10, 50, 0x06, 0x40 });
            });
            WriteDone(w, 0x0000, 0, 0);
        }

        private static void WriteBatch(BinaryWriter w, SqliteConnection db, string sql)
        {
            List<ResultSet> results;
            try
            {
                results = SqlBatch.Run(db, sql);
            }
            catch (Exception ex)
            {
                // Every failing batch is reported as error 50000 with severity 16 and the
                // exception's message, whereas SQL Server sends the failing statement's own error
                // number and severity.
                WriteError(w, 50000, 16, ex.Message);
                return;
            }

            foreach (ResultSet result in results)
            {
                byte[] types = result.Types.Select((declared, i) => TypeOf(declared, result.Rows.Select(r => r[i]))).ToArray();
                w.Write((byte)0x81);
                w.Write((ushort)types.Length);
                for (int i = 0; i < types.Length; i++)
                {
                    w.Write(0);
                    // Every column is flagged nullable, and every text column is declared nvarchar
                    // with an 8000-byte limit whatever its declared type or length, where SQL
                    // Server describes each column as declared.
                    w.Write((ushort)0x0001);
                    w.Write(types[i]);
                    if (types[i] == NVarChar)
                    {
                        w.Write((ushort)8000);
                        w.Write(Collation);
                    }
                    else if (types[i] == VarBinary)
                        w.Write(ushort.MaxValue);
                    else
                        w.Write(FixedLength(types[i]));
                    WriteBVarChar(w, result.Names[i]);
                }
                foreach (object[] row in result.Rows)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < types.Length; i++)
                        WriteValue(w, types[i], row[i]);
                }
                WriteDone(w, result == results.Last() ? 0x0010 : 0x0011, 0xC1, result.Rows.Count);
            }
            if (results.Count == 0)
                WriteDone(w, 0x0000, 0, 0);
        }

        /// <summary>
        /// The SQL Server type of a column: from its declared type, or for an expression such as
        /// COUNT from its values.
        /// </summary>
        private static byte TypeOf(string declared, IEnumerable<object> values)
        {
            string type = (declared ?? "").ToUpperInvariant();
            if (type.Contains("UNIQUEIDENTIFIER"))
                return GuidN;
            if (type.Contains("DATETIME"))
                return DateTimeN;
            if (type.Contains("BINARY"))
                return VarBinary;
            if (type.Contains("CHAR"))
                return NVarChar;
            if (type == "BIT")
                return BitN;
            if (type.Contains("INT"))
                return IntN;
            object value = values.FirstOrDefault(v => v != null && v != DBNull.Value);
            return value is long || value is int ? IntN : value is byte[] ? VarBinary : NVarChar;
        }

        private static byte FixedLength(byte type)
        {
            return (byte)(type == IntN ? 4 : type == BitN ? 1 : type == DateTimeN ? 8 : 16);
        }

        private static void WriteValue(BinaryWriter w, byte type, object value)
        {
            bool isNull = value == null || value == DBNull.Value;
            if (type == NVarChar)
            {
                byte[] text = isNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                w.Write(isNull ? ushort.MaxValue : (ushort)text.Length);
                if (!isNull)
                    w.Write(text);
            }
            else if (type == VarBinary)
            {
                byte[] bytes = value as byte[];
                w.Write(isNull ? ulong.MaxValue : (ulong)bytes.Length);
                if (isNull)
                    return;
                if (bytes.Length > 0)
                {
                    w.Write(bytes.Length);
                    w.Write(bytes);
                }
                w.Write(0);
            }
            else if (isNull)
                w.Write((byte)0);
            else
            {
                w.Write(FixedLength(type));
                if (type == IntN)
                    w.Write(Convert.ToInt32(value));
                else if (type == BitN)
                    w.Write(Convert.ToBoolean(value));
                else if (type == GuidN)
                    w.Write((value is Guid ? (Guid)value : new Guid(value.ToString())).ToByteArray());
                else
                {
                    DateTime date = value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
                    w.Write((date.Date - Epoch).Days);
                    w.Write((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                }
            }
        }

        private static void WriteError(BinaryWriter w, int number, byte severity, string message)
        {
            WriteToken(w, 0xAA, t =>
            {
                t.Write(number);
                t.Write((byte)1);
                t.Write(severity);
                t.Write((ushort)message.Length);
                t.Write(Encoding.Unicode.GetBytes(message));
                WriteBVarChar(t, "localhost");
                WriteBVarChar(t, "");
                // The line number is always 1 and the procedure name empty, whereas SQL Server
                // reports the batch line where the error arose.
                t.Write(1);
            });
            WriteDone(w, 0x0002, 0, 0);
        }

        private static void WriteDone(BinaryWriter w, int status, int command, long rows)
        {
            w.Write((byte)0xFD);
            w.Write((ushort)status);
            w.Write((ushort)command);
            w.Write(rows);
        }

        private static void WriteToken(BinaryWriter w, byte token, Action<BinaryWriter> write)
        {
            byte[] body = Reply(write);
            w.Write(token);
            w.Write((ushort)body.Length);
            w.Write(body);
        }

        private static void WriteBVarChar(BinaryWriter w, string value)
        {
            w.Write((byte)value.Length);
            w.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
