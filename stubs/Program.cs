// Stand-in for SQL Server, not SQL Server itself: a small TDS 7.4 responder on 127.0.0.1 for the page's
// System.Data.SqlClient. It answers PRELOGIN (no encryption), LOGIN7, SQL batches and RPC sp_executesql with
// NVARCHAR parameters, and hands the SQL on as it is to an in-memory SQLite database loaded from a schema
// script of CREATE TABLE statements. The catalog the page reads (sys.tables, INFORMATION_SCHEMA.COLUMNS,
// INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE with foreign keys listed before primary keys, and
// INFORMATION_SCHEMA.TABLE_CONSTRAINTS) is filled from SQLite's own. Logins are not checked.
// Usage: dotnet SqlServerStub.dll <schema.sql> [port]   (port 1433 by default)
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

// Constraint names are made up as PK_ plus the table and FK_ plus the table and a number, and
// object_id is SQLite's rowid, while SQL Server reports the constraint names it actually holds and
// its own object ids.
const string Catalog = """
    ATTACH ':memory:' AS sys;
    ATTACH ':memory:' AS INFORMATION_SCHEMA;
    CREATE TABLE sys.tables (name TEXT, object_id INTEGER);
    CREATE TABLE INFORMATION_SCHEMA.COLUMNS (table_name TEXT, column_name TEXT, data_type TEXT, is_nullable TEXT);
    CREATE TABLE INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE (table_name TEXT, column_name TEXT, constraint_name TEXT);
    CREATE TABLE INFORMATION_SCHEMA.TABLE_CONSTRAINTS (table_name TEXT, constraint_name TEXT, constraint_type TEXT);
    INSERT INTO sys.tables SELECT name, rowid FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%';
    INSERT INTO INFORMATION_SCHEMA.COLUMNS
      SELECT t.name, c.name, lower(trim(substr(c.type, 1, instr(c.type || '(', '(') - 1))),
             CASE WHEN c."notnull" OR c.pk THEN 'NO' ELSE 'YES' END
      FROM sys.tables t, pragma_table_info(t.name) c ORDER BY t.object_id, c.cid;
    INSERT INTO INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE
      SELECT t.name, f."from", 'FK_' || t.name || '_' || f.id FROM sys.tables t, pragma_foreign_key_list(t.name) f
      ORDER BY t.object_id, f.id, f.seq;
    INSERT INTO INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE
      SELECT t.name, c.name, 'PK_' || t.name FROM sys.tables t, pragma_table_info(t.name) c
      WHERE c.pk > 0 ORDER BY t.object_id, c.pk;
    INSERT INTO INFORMATION_SCHEMA.TABLE_CONSTRAINTS
      SELECT DISTINCT table_name, constraint_name, CASE WHEN constraint_name LIKE 'PK!_%' ESCAPE '!' THEN 'PRIMARY KEY' ELSE 'FOREIGN KEY' END
      FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE;
    """;
byte[] collation = [0x09, 0x04, 0xD0, 0x00, 0x34]; // Latin1_General, case-insensitive
const int PacketSize = 4096;

var db = new SqliteConnection("Data Source=:memory:");
db.Open();
foreach (var sql in new[] { File.ReadAllText(args[0]), Catalog })
{
    using var cmd = db.CreateCommand();
    cmd.CommandText = sql;
    cmd.ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 1433);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on {listener.LocalEndpoint}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client)) { IsBackground = true }.Start();
}

void Serve(TcpClient client)
{
    client.NoDelay = true; // a reply goes out in two writes: header, then body
    using var stream = client.GetStream();
    try
    {
        while (true)
        {
            var (type, msg) = Receive(stream);
            var reply = type switch
            {
                0x12 => Prelogin(),
                0x10 => Login(msg),
                0x01 => Run(Encoding.Unicode.GetString(msg[BitConverter.ToInt32(msg, 0)..]), [], false), // past ALL_HEADERS
                0x03 => Rpc(msg),
                _ => Tokens(w => Done(w, 0xFD, 0x20, 0)), // attention: acknowledge
            };
            Send(stream, reply);
        }
    }
    catch (Exception e) when (e is EndOfStreamException or IOException) { }
}

(byte, byte[]) Receive(Stream stream)
{
    var msg = new MemoryStream();
    var header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        var body = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(body);
        msg.Write(body);
    } while ((header[1] & 0x01) == 0);
    return (header[0], msg.ToArray());
}

void Send(Stream stream, byte[] payload)
{
    int offset = 0, id = 1;
    do
    {
        int length = Math.Min(PacketSize - 8, payload.Length - offset);
        byte status = (byte)(offset + length == payload.Length ? 1 : 0);
        stream.Write([0x04, status, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id++, 0]);
        stream.Write(payload, offset, length);
        offset += length;
    } while (offset < payload.Length);
}

byte[] Prelogin()
{
    // Options VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS; offsets count from the start.
    byte[] data = [15, 0, 0x07, 0xD0, 0, 0, 2, 0, 0];
    var w = new MemoryStream();
    (byte token, int length)[] options = [(0, 6), (1, 1), (2, 1), (3, 0), (4, 1)];
    int offset = options.Length * 5 + 1;
    foreach (var (token, length) in options)
    {
        w.Write([token, (byte)(offset >> 8), (byte)offset, 0, (byte)length]);
        offset += length;
    }
    w.WriteByte(0xFF);
    w.Write(data);
    return w.ToArray();
}

byte[] Login(byte[] msg)
{
    string database = Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, 68), BitConverter.ToUInt16(msg, 70) * 2);
    return Tokens(w =>
    {
        Token(w, 0xE3, b => { b.Write((byte)1); BVarChar(b, database); BVarChar(b, ""); });
        Token(w, 0xE3, b => { b.Write((byte)7); b.Write((byte)collation.Length); b.Write(collation); b.Write((byte)0); });
        // The packet size is fixed at 4096, and the size the client asks for in LOGIN7 is ignored,
        // while SQL Server agrees on the size the client requested.
        Token(w, 0xE3, b => { b.Write((byte)4); BVarChar(b, PacketSize.ToString()); BVarChar(b, PacketSize.ToString()); });
        Token(w, 0xAD, b => { b.Write((byte)1); b.Write(new byte[] { 0x74, 0, 0, 0x04 }); BVarChar(b, "SqlServerStub"); b.Write(new byte[] { 15, 0, 0x07, 0xD0 }); });
        Done(w, 0xFD, 0, 0);
    });
}

byte[] Rpc(byte[] msg)
{
    var r = new BinaryReader(new MemoryStream(msg));
    r.BaseStream.Position = r.ReadInt32(); // ALL_HEADERS
    ushort nameLength = r.ReadUInt16();
    string proc = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
    r.ReadUInt16(); // option flags
    var parameters = new List<(string Name, object? Value)>();
    while (r.BaseStream.Position < msg.Length)
    {
        string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
        r.ReadByte(); // status
        if (r.ReadByte() != 0xE7) return Tokens(w => Error(w, "Only NVARCHAR parameters are supported.", 0xFE));
        ushort max = r.ReadUInt16();
        r.ReadBytes(5); // collation
        byte[]? value;
        if (max != 0xFFFF)
        {
            ushort length = r.ReadUInt16();
            value = length == 0xFFFF ? null : r.ReadBytes(length);
        }
        else if (r.ReadUInt64() == ulong.MaxValue) value = null;
        else
        {
            var plp = new MemoryStream();
            for (int chunk; (chunk = r.ReadInt32()) > 0;) plp.Write(r.ReadBytes(chunk));
            value = plp.ToArray();
        }
        parameters.Add((name, value == null ? null : Encoding.Unicode.GetString(value)));
    }
    if ((proc != "#10" && !proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) || parameters.Count < 1)
        return Tokens(w => Error(w, $"Procedure {proc} is not supported.", 0xFE));
    // The second sp_executesql argument, the parameter declarations, is skipped, so every value
    // reaches SQLite as text, while SQL Server converts parameters to the declared types.
    return Run((string)parameters[0].Value!, parameters.Skip(2).ToList(), true);
}

byte[] Run(string sql, List<(string Name, object? Value)> parameters, bool rpc) => Tokens(w =>
{
    int affected = -1;
    lock (db)
    {
        try
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            foreach (var (name, value) in parameters) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
            using var reader = cmd.ExecuteReader();
            do
            {
                if (reader.FieldCount == 0) continue;
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
                Result(w, reader, rows);
                Done(w, rpc ? (byte)0xFF : (byte)0xFD, 0x11, rows.Count);
            } while (reader.NextResult());
            affected = reader.RecordsAffected;
        }
        catch (SqliteException e)
        {
            Error(w, e.Message, rpc ? (byte)0xFE : (byte)0xFD);
            return;
        }
    }
    if (rpc) w.Write([0x79, 0, 0, 0, 0]); // RETURNSTATUS 0
    Done(w, rpc ? (byte)0xFE : (byte)0xFD, (ushort)(affected >= 0 ? 0x10 : 0), Math.Max(affected, 0));
});

// A result with no rows reports every column as nvarchar, while SQL Server reports the declared
// column types whether or not rows come back.
void Result(BinaryWriter w, SqliteDataReader reader, List<object[]> rows)
{
    // Column types follow the values: all integers give bigint, all numbers float, anything else nvarchar.
    var kinds = Enumerable.Range(0, reader.FieldCount).Select(i =>
        rows.Count > 0 && rows.All(row => row[i] is long or DBNull) ? (byte)0x26
        : rows.Count > 0 && rows.All(row => row[i] is long or double or DBNull) ? (byte)0x6D : (byte)0xE7).ToArray();
    w.Write((byte)0x81);
    w.Write((ushort)kinds.Length);
    for (int i = 0; i < kinds.Length; i++)
    {
        w.Write(0u); // user type
        w.Write((ushort)0x0001); // nullable
        w.Write(kinds[i]);
        if (kinds[i] == 0xE7) { w.Write((ushort)8000); w.Write(collation); }
        else w.Write((byte)8);
        BVarChar(w, reader.GetName(i));
    }
    foreach (var row in rows)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < kinds.Length; i++)
        {
            if (row[i] is DBNull) { if (kinds[i] == 0xE7) w.Write((ushort)0xFFFF); else w.Write((byte)0); }
            else if (kinds[i] == 0x26) { w.Write((byte)8); w.Write((long)row[i]); }
            else if (kinds[i] == 0x6D) { w.Write((byte)8); w.Write(Convert.ToDouble(row[i])); }
            else
            {
                var text = Encoding.Unicode.GetBytes(Convert.ToString(row[i])!);
                w.Write((ushort)text.Length);
                w.Write(text);
            }
        }
    }
}

void Error(BinaryWriter w, string message, byte done)
{
    Token(w, 0xAA, b =>
    {
        // Every error carries number 50000, state 1 and class 16, while SQL Server sends the
        // number and severity of the actual error.
        b.Write(50000); b.Write((byte)1); b.Write((byte)16);
        b.Write((ushort)message.Length); b.Write(Encoding.Unicode.GetBytes(message));
        BVarChar(b, "SqlServerStub"); BVarChar(b, ""); b.Write(1);
    });
    Done(w, done, 0x02, 0);
}

static void Done(BinaryWriter w, byte token, ushort status, long count)
{
    w.Write(token); w.Write(status); w.Write((ushort)0xC1); w.Write(count);
}

static void Token(BinaryWriter w, byte token, Action<BinaryWriter> body)
{
    var content = new MemoryStream();
    body(new BinaryWriter(content));
    w.Write(token); w.Write((ushort)content.Length); w.Write(content.ToArray());
}

static void BVarChar(BinaryWriter w, string value)
{
    w.Write((byte)value.Length); w.Write(Encoding.Unicode.GetBytes(value));
}

static byte[] Tokens(Action<BinaryWriter> write)
{
    var content = new MemoryStream();
    write(new BinaryWriter(content));
    return content.ToArray();
}
