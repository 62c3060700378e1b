// Stand-in for SQL Server, for MyTest.aspx only (no SQL Server runs on these machines). Listens on
// 127.0.0.1:1433, where Mono's System.Data.SqlClient looks for "Data Source=." and for "server" (named
// in /etc/hosts by scripts/start.sh), and speaks the part of TDS 7.4 that SqlClient uses for MyTest's
// two calls: pre-login (no encryption); Login7 with integrated security, whose SPNEGO/NTLM exchange
// (made on the client's side by GSSAPI with gss-ntlmssp) gets a CHALLENGE and then accepts any
// AUTHENTICATE; and SQL batches, each run as it is on PostgreSQL, in the database that the login names
// (lower-cased; postgres when none), sent back as COLMETADATA/ROW/DONE, or as ERROR with PostgreSQL's message.
// Started by scripts/start.sh (mono stubs/TdsServer/bin/TdsServer.exe), stopped by scripts/stop.sh.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Npgsql;

class TdsServer
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    static void Main()
    {
        var listener = new TcpListener(IPAddress.Loopback, 1433);
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static void Serve(TcpClient client)
    {
        string db = null;
        NpgsqlConnection pg = null;
        try
        {
            using (client)
            using (NetworkStream s = client.GetStream())
            {
                byte type;
                byte[] m;
                while ((m = Read(s, out type)) != null)
                {
                    if (type == 0x12) // PRELOGIN: VERSION 15.0.2000, ENCRYPTION = not supported
                        Send(s, new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 2 });
                    else if (type == 0x10) // LOGIN7: the SSPI token is SPNEGO with NTLM's NEGOTIATE
                    {
                        db = Encoding.Unicode.GetString(m, U16(m, 68), U16(m, 70) * 2).ToLowerInvariant();
                        Send(s, Token(0xED, w => w.Write(Challenge())));
                    }
                    else if (type == 0x11) // SSPI: NTLM's AUTHENTICATE, taken as it is
                    {
                        pg = new NpgsqlConnection("Host=127.0.0.1;Username=cap;Password=cap;Database=" + (db == "" ? "postgres" : db));
                        pg.Open();
                        Send(s, LoginAck(db));
                    }
                    else if (type == 0x01) // SQL batch: ALL_HEADERS, then the text
                    {
                        int headers = BitConverter.ToInt32(m, 0);
                        Send(s, Batch(pg, Encoding.Unicode.GetString(m, headers, m.Length - headers)));
                    }
                }
            }
        }
        catch (IOException) { }
        finally
        {
            if (pg != null) pg.Dispose();
        }
    }

    static int U16(byte[] b, int i) { return b[i] | b[i + 1] << 8; }

    static byte[] Read(Stream s, out byte type)
    {
        var body = new MemoryStream();
        var h = new byte[8];
        do
        {
            if (!Fill(s, h)) { type = 0; return null; }
            var b = new byte[(h[2] << 8 | h[3]) - 8];
            if (!Fill(s, b)) { type = 0; return null; }
            body.Write(b, 0, b.Length);
        } while ((h[1] & 1) == 0);
        type = h[0];
        return body.ToArray();
    }

    static bool Fill(Stream s, byte[] b)
    {
        for (int n = 0, r; n < b.Length; n += r)
            if ((r = s.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    // Sends a reply (type 4) in packets of at most 4096 bytes.
    static void Send(Stream s, byte[] data)
    {
        for (int off = 0; ; off += 4088)
        {
            int n = Math.Min(4088, data.Length - off);
            bool last = off + n == data.Length;
            var p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = 1;
            Buffer.BlockCopy(data, off, p, 8, n);
            s.Write(p, 0, p.Length);
            if (last) return;
        }
    }

    static byte[] Bytes(Action<BinaryWriter> f)
    {
        var ms = new MemoryStream();
        f(new BinaryWriter(ms, Encoding.Unicode));
        return ms.ToArray();
    }

    // A token with a USHORT length before its body.
    static byte[] Token(byte type, Action<BinaryWriter> f)
    {
        byte[] body = Bytes(f);
        return Bytes(w => { w.Write(type); w.Write((ushort)body.Length); w.Write(body); });
    }

    static void BVar(BinaryWriter w, string v) { w.Write((byte)v.Length); w.Write(Encoding.Unicode.GetBytes(v)); }

    static void Done(BinaryWriter w, ushort status, long rows) { w.Write((byte)0xFD); w.Write(status); w.Write((ushort)0xC1); w.Write(rows); }

    // SPNEGO NegTokenResp (accept-incomplete, mech NTLM) around an NTLM CHALLENGE for domain CAP, computer SERVER.
    static byte[] Challenge()
    {
        byte[] name = Encoding.Unicode.GetBytes("CAP");
        byte[] info = Bytes(w =>
        {
            w.Write((ushort)2); w.Write((ushort)6); w.Write(name);
            w.Write((ushort)1); w.Write((ushort)12); w.Write(Encoding.Unicode.GetBytes("SERVER"));
            w.Write(0);
        });
        byte[] ntlm = Bytes(w =>
        {
            w.Write(Encoding.ASCII.GetBytes("NTLMSSP\0")); w.Write(2);
            w.Write((ushort)name.Length); w.Write((ushort)name.Length); w.Write(56);
            w.Write(0xE2898235);
            w.Write(0x0123456789ABCDEF); w.Write(0L);
            w.Write((ushort)info.Length); w.Write((ushort)info.Length); w.Write(56 + name.Length);
            w.Write(new byte[] { 6, 1, 0xB1, 0x1D, 0, 0, 0, 15 });
            w.Write(name); w.Write(info);
        });
        byte[] ntlmOid = { 6, 10, 0x2B, 6, 1, 4, 1, 0x82, 0x37, 2, 2, 10 };
        return Der(0xA1, Der(0x30, Der(0xA0, new byte[] { 0x0A, 1, 1 }), Der(0xA1, ntlmOid), Der(0xA2, Der(0x04, ntlm))));
    }

    static byte[] Der(byte tag, params byte[][] parts)
    {
        return Bytes(w =>
        {
            int n = 0;
            foreach (byte[] p in parts) n += p.Length;
            w.Write(tag);
            if (n < 128) w.Write((byte)n); else { w.Write((byte)0x82); w.Write((byte)(n >> 8)); w.Write((byte)n); }
            foreach (byte[] p in parts) w.Write(p);
        });
    }

    static byte[] LoginAck(string db)
    {
        return Bytes(w =>
        {
            w.Write(Token(0xE3, t => { t.Write((byte)1); BVar(t, db); BVar(t, ""); }));
            w.Write(Token(0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(Collation); t.Write((byte)0); }));
            w.Write(Token(0xAD, t =>
            {
                t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 });
                BVar(t, "TdsServer"); t.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            }));
            Done(w, 0, 0);
        });
    }

    // Runs one batch on PostgreSQL: int columns go as INTN, the others as NVARCHAR text.
    static byte[] Batch(NpgsqlConnection pg, string sql)
    {
        return Bytes(w =>
        {
            try
            {
                using (var cmd = new NpgsqlCommand(sql, pg))
                using (NpgsqlDataReader r = cmd.ExecuteReader())
                {
                    if (r.FieldCount == 0) { Done(w, 0, 0); return; }
                    w.Write((byte)0x81); w.Write((ushort)r.FieldCount);
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        w.Write(0); w.Write((ushort)1);
                        if (r.GetFieldType(i) == typeof(int)) { w.Write((byte)0x26); w.Write((byte)4); }
                        else { w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation); }
                        BVar(w, r.GetName(i));
                    }
                    long rows = 0;
                    for (; r.Read(); rows++)
                    {
                        w.Write((byte)0xD1);
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            bool isInt = r.GetFieldType(i) == typeof(int);
                            if (r.IsDBNull(i)) { if (isInt) w.Write((byte)0); else w.Write((ushort)0xFFFF); }
                            else if (isInt) { w.Write((byte)4); w.Write(r.GetInt32(i)); }
                            else { byte[] v = Encoding.Unicode.GetBytes(r.GetValue(i).ToString()); w.Write((ushort)v.Length); w.Write(v); }
                        }
                    }
                    Done(w, 0x10, rows);
                }
            }
            catch (PostgresException e)
            {
                w.Write(Token(0xAA, t =>
                {
                    t.Write(50000); t.Write((byte)1); t.Write((byte)16);
                    t.Write((ushort)e.MessageText.Length); t.Write(Encoding.Unicode.GetBytes(e.MessageText));
                    BVar(t, "server"); BVar(t, ""); t.Write(1);
                }));
                Done(w, 2, 0);
            }
        });
    }
}
