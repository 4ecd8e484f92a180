// Stands in for SQL Server: one client connection speaking TDS 7.4 (PRELOGIN without encryption,
// LOGIN7 with SQL authentication, SQL batch, RPC sp_executesql, ATTENTION, pooled-connection
// reset). Each statement runs on the SQLite database and comes back as int, bigint, float,
// datetime or nvarchar columns; a failing statement comes back as a TDS ERROR token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServer
{
    class Session
    {
        const int Batch = 0x01, Rpc = 0x03, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        const int PacketSize = 4096;
        // LCID 0x0409, case-insensitive, sort id 52: the usual Latin1 general collation.
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly byte[] Version = { 13, 0, 0x0F, 0xA0 };

        readonly TcpClient client;
        readonly string user, password, connectionString;
        readonly int spid;
        NetworkStream stream;
        SqliteConnection db;
        readonly MemoryStream reply = new MemoryStream();

        public Session(TcpClient client, string user, string password, string connectionString, int spid)
        {
            this.client = client;
            this.user = user;
            this.password = password;
            this.connectionString = connectionString;
            this.spid = spid;
        }

        public void Run()
        {
            try
            {
                stream = client.GetStream();
                int type, status;
                byte[] data;
                while ((type = Receive(out status, out data)) >= 0)
                {
                    reply.SetLength(0);
                    // A pooled connection being reused: nothing is kept per session, so just acknowledge.
                    if ((status & 0x18) != 0 && type != Attention)
                        EnvChange(18, "", "");
                    bool keep = true;
                    switch (type)
                    {
                        case PreLogin: PreLoginReply(); break;
                        case Login7: keep = Login(data); break;
                        case Batch: Execute(Encoding.Unicode.GetString(data, BitConverter.ToInt32(data, 0), data.Length - BitConverter.ToInt32(data, 0)), new List<SqliteParameter>(), false); break;
                        case Rpc: ExecuteRpc(data); break;
                        case Attention: Done(0xFD, 0x0020, 0, 0); break;
                        default: Message(0xAA, 50000, 16, "Unsupported TDS message type " + type + "."); Done(0xFD, 0x0002, 0, 0); break;
                    }
                    Send();
                    if (!keep)
                        break;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Session " + spid + ": " + e.Message);
            }
            finally
            {
                if (db != null)
                    db.Dispose();
                client.Close();
            }
        }

        #region Packets
        int Receive(out int status, out byte[] data)
        {
            MemoryStream message = new MemoryStream();
            int type = -1;
            status = 0;
            data = null;
            while (true)
            {
                byte[] header = ReadExact(8);
                if (header == null)
                    return -1;
                if (type < 0)
                {
                    type = header[0];
                    status = header[1];
                }
                byte[] body = ReadExact(((header[2] << 8) | header[3]) - 8);
                if (body == null)
                    return -1;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    break;
            }
            data = message.ToArray();
            return type;
        }

        byte[] ReadExact(int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0, read; got < count; got += read)
                if ((read = stream.Read(buffer, got, count - got)) <= 0)
                    return null;
            return buffer;
        }

        void Send()
        {
            byte[] all = reply.ToArray();
            int offset = 0, number = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, all.Length - offset);
                byte[] packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + length == all.Length ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[4] = (byte)(spid >> 8);
                packet[5] = (byte)spid;
                packet[6] = (byte)++number;
                Buffer.BlockCopy(all, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < all.Length);
        }

        void U8(int value) { reply.WriteByte((byte)value); }
        void U16(int value) { U8(value); U8(value >> 8); }
        void U32(long value) { U16((int)value); U16((int)(value >> 16)); }
        void U64(long value) { U32(value); U32(value >> 32); }
        void Bytes(byte[] value) { reply.Write(value, 0, value.Length); }
        void BVarChar(string value) { U8(value.Length); Bytes(Encoding.Unicode.GetBytes(value)); }
        void UsVarChar(string value) { U16(value.Length); Bytes(Encoding.Unicode.GetBytes(value)); }
        #endregion

        #region Tokens
        void EnvChange(int type, string now, string before)
        {
            U8(0xE3);
            U16(3 + 2 * (now.Length + before.Length));
            U8(type);
            BVarChar(now);
            BVarChar(before);
        }

        // ERROR (0xAA) or INFO (0xAB).
        void Message(int token, int number, int severity, string text)
        {
            const string server = "SqlServer";
            U8(token);
            U16(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 2 * server.Length + 1 + 4);
            U32(number);
            U8(1);
            U8(severity);
            UsVarChar(text);
            BVarChar(server);
            BVarChar("");
            U32(1);
        }

        // DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).
        void Done(int token, int status, int command, long count)
        {
            U8(token);
            U16(status);
            U16(command);
            U64(count);
        }

        void PreLoginReply()
        {
            // VERSION, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT, MARS off.
            int[] ids = { 0, 1, 2, 4 };
            byte[][] values = { new byte[] { Version[0], Version[1], Version[2], Version[3], 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            int offset = ids.Length * 5 + 1;
            for (int i = 0; i < ids.Length; i++)
            {
                U8(ids[i]);
                U8(offset >> 8);
                U8(offset);
                U8(0);
                U8(values[i].Length);
                offset += values[i].Length;
            }
            U8(0xFF);
            foreach (byte[] value in values)
                Bytes(value);
        }

        bool Login(byte[] data)
        {
            string login = Field(data, 40), database = Field(data, 68);
            byte[] secret = new byte[(data[46] | data[47] << 8) * 2];
            Buffer.BlockCopy(data, data[44] | data[45] << 8, secret, 0, secret.Length);
            for (int i = 0; i < secret.Length; i++)
            {
                int b = secret[i] ^ 0xA5;
                secret[i] = (byte)((b << 4) | (b >> 4));
            }
            if (!string.Equals(login, user, StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(secret) != password)
            {
                Message(0xAA, 18456, 14, "Login failed for user '" + login + "'.");
                Done(0xFD, 0x0002, 0, 0);
                return false;
            }
            db = new SqliteConnection(connectionString);
            db.Open();
            EnvChange(1, database == "" ? "master" : database, "master");
            U8(0xE3); U16(8); U8(7); U8(5); Bytes(Collation); U8(0);
            EnvChange(2, "us_english", "");
            const string name = "SqlServer stand-in";
            U8(0xAD);
            U16(1 + 4 + 1 + 2 * name.Length + 4);
            U8(1);
            Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(name);
            Bytes(Version);
            EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
            Done(0xFD, 0, 0, 0);
            return true;
        }

        static string Field(byte[] data, int at)
        {
            return Encoding.Unicode.GetString(data, data[at] | data[at + 1] << 8, (data[at + 2] | data[at + 3] << 8) * 2);
        }
        #endregion

        #region Statements
        void ExecuteRpc(byte[] data)
        {
            int p = BitConverter.ToInt32(data, 0);
            int nameLength = data[p] | data[p + 1] << 8;
            p += 2;
            string procedure;
            if (nameLength == 0xFFFF)
            {
                procedure = (data[p] | data[p + 1] << 8) == 10 ? "sp_executesql" : "#" + (data[p] | data[p + 1] << 8);
                p += 2;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(data, p, nameLength * 2);
                p += nameLength * 2;
            }
            p += 2;
            List<object> values = new List<object>();
            List<SqliteParameter> parameters = new List<SqliteParameter>();
            while (p < data.Length)
            {
                string name = Encoding.Unicode.GetString(data, p + 1, data[p] * 2);
                p += 1 + data[p] * 2 + 1;
                object value = ReadValue(data, ref p);
                values.Add(value);
                if (values.Count > 2)
                    parameters.Add(new SqliteParameter(name, value));
            }
            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0)
            {
                Message(0xAA, 2812, 16, "Could not find stored procedure '" + procedure + "'.");
                Done(0xFE, 0x0002, 0xE0, 0);
                return;
            }
            Execute(values[0].ToString(), parameters, true);
        }

        // One RPC parameter value, TYPE_INFO first; the types SqlClient sends for simple values.
        static object ReadValue(byte[] d, ref int p)
        {
            int type = d[p++];
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN, BITN, FLTN, DATETIMN
                    p++;
                    int length = d[p++];
                    object value = DBNull.Value;
                    if (length == 0) return value;
                    if (type == 0x68) value = d[p] != 0;
                    else if (type == 0x6D) value = length == 4 ? (object)BitConverter.ToSingle(d, p) : BitConverter.ToDouble(d, p);
                    else if (type == 0x6F) value = length == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, p)).AddMinutes(BitConverter.ToUInt16(d, p + 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, p)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(d, p + 4) / 0.3));
                    else value = length == 1 ? d[p] : length == 2 ? BitConverter.ToInt16(d, p) : length == 4 ? (object)BitConverter.ToInt32(d, p) : BitConverter.ToInt64(d, p);
                    p += length;
                    return value;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                    int max = d[p] | d[p + 1] << 8;
                    p += 2 + 5;
                    MemoryStream text = new MemoryStream();
                    if (max == 0xFFFF)
                    {
                        if (BitConverter.ToInt64(d, p) == -1) { p += 8; return DBNull.Value; }
                        for (p += 8; BitConverter.ToInt32(d, p) != 0; p += 4 + BitConverter.ToInt32(d, p))
                            text.Write(d, p + 4, BitConverter.ToInt32(d, p));
                        p += 4;
                    }
                    else
                    {
                        int size = d[p] | d[p + 1] << 8;
                        p += 2;
                        if (size == 0xFFFF) return DBNull.Value;
                        text.Write(d, p, size);
                        p += size;
                    }
                    return (type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(28591)).GetString(text.ToArray());
                default:
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
            }
        }

        void Execute(string sql, List<SqliteParameter> parameters, bool rpc)
        {
            long start = reply.Length;
            try
            {
                using (SqliteCommand command = db.CreateCommand())
                {
                    command.CommandText = sql;
                    command.CommandTimeout = 300;
                    foreach (SqliteParameter parameter in parameters)
                        command.Parameters.Add(parameter);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                                Results(reader, rpc ? 0xFF : 0xFD);
                        } while (reader.NextResult());
                        int affected = reader.RecordsAffected;
                        if (rpc)
                        {
                            U8(0x79);
                            U32(0);
                            Done(0xFE, affected >= 0 ? 0x0010 : 0, 0xE0, Math.Max(affected, 0));
                        }
                        else
                            Done(0xFD, affected >= 0 ? 0x0010 : 0, 0xC1, Math.Max(affected, 0));
                    }
                }
            }
            catch (Exception e)
            {
                reply.SetLength(start);
                reply.Position = start;
                string text = e.Message;
                Message(0xAA, text.Contains("no such table") ? 208 : text.Contains("no such column") ? 207 : text.Contains("syntax error") ? 102 : 50000, 16, text);
                Done(rpc ? 0xFE : 0xFD, 0x0002, rpc ? 0xE0 : 0xC1, 0);
            }
        }

        void Results(SqliteDataReader reader, int doneToken)
        {
            int count = reader.FieldCount;
            Type[] types = new Type[count];
            for (int i = 0; i < count; i++)
                types[i] = reader.GetFieldType(i);
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[count];
                reader.GetValues(row);
                rows.Add(row);
            }

            // Column kinds: I int, L bigint, F float, D datetime, S nvarchar. A column without a
            // declared type (an expression) takes the type of its first non-NULL value.
            char[] kinds = new char[count];
            U8(0x81);
            U16(count);
            for (int i = 0; i < count; i++)
            {
                Type type = types[i];
                foreach (object[] row in rows)
                    if (type == typeof(object) && !(row[i] is DBNull))
                        type = row[i].GetType();
                TypeCode code = Type.GetTypeCode(type);
                kinds[i] = code == TypeCode.Int32 || code == TypeCode.Int16 || code == TypeCode.Byte || code == TypeCode.SByte || code == TypeCode.UInt16 || code == TypeCode.Boolean ? 'I'
                    : code == TypeCode.Int64 || code == TypeCode.UInt32 || code == TypeCode.UInt64 ? 'L'
                    : code == TypeCode.Double || code == TypeCode.Single || code == TypeCode.Decimal ? 'F'
                    : code == TypeCode.DateTime ? 'D' : 'S';
                U32(0);
                U16(0x0001);
                switch (kinds[i])
                {
                    case 'I': U8(0x26); U8(4); break;
                    case 'L': U8(0x26); U8(8); break;
                    case 'F': U8(0x6D); U8(8); break;
                    case 'D': U8(0x6F); U8(8); break;
                    default: U8(0xE7); U16(8000); Bytes(Collation); break;
                }
                BVarChar(reader.GetName(i));
            }

            foreach (object[] row in rows)
            {
                U8(0xD1);
                for (int i = 0; i < count; i++)
                {
                    object value = row[i];
                    if (value is DBNull)
                    {
                        if (kinds[i] == 'S') U16(0xFFFF); else U8(0);
                        continue;
                    }
                    switch (kinds[i])
                    {
                        case 'I': U8(4); U32(Convert.ToInt32(value)); break;
                        case 'L': U8(8); U64(Convert.ToInt64(value)); break;
                        case 'F': U8(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(value))); break;
                        case 'D':
                            DateTime time = Convert.ToDateTime(value);
                            U8(8);
                            U32((time.Date - new DateTime(1900, 1, 1)).Days);
                            U32((long)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
                            break;
                        default:
                            byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                            U16(text.Length);
                            Bytes(text);
                            break;
                    }
                }
            }
            Done(doneToken, 0x0011, 0xC1, rows.Count);
        }
        #endregion
    }
}
