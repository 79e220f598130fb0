// Stand-in for Microsoft SQL Server, for development and tests only; it is not SQL Server.
// It answers System.Data.SqlClient over TDS 7.4 (no TLS) on 127.0.0.1 and hands each T-SQL
// batch, rewritten by Tsql.cs, to a local PostgreSQL database through Npgsql.
// Settings (environment): SQLSERVER_PORT (default 1433), SQLSERVER_PG (Npgsql connection string).
// "sqlserver --skrypt plik.sql" runs one T-SQL script through the same rewriting and exits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;
using Npgsql;

static class Serwer
{
    static string pg;
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] sortowanie = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const int pakiet = 4096;

    static int Main(string[] args)
    {
        pg = Environment.GetEnvironmentVariable("SQLSERVER_PG") ?? "Host=/var/run/postgresql;Database=erp";
        if (args.Length == 2 && args[0] == "--skrypt")
        {
            using (var c = new NpgsqlConnection(pg))
            {
                c.Open();
                foreach (var w in Tsql.Wykonaj(c, File.ReadAllText(args[1]), new Dictionary<string, object>()))
                    if (w.Blad != null) { Console.Error.WriteLine(args[1] + ": " + w.Blad); return 1; }
            }
            return 0;
        }
        int port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433");
        var nasluch = new TcpListener(IPAddress.Loopback, port);
        nasluch.Start();
        Console.WriteLine("sqlserver: 127.0.0.1:" + port);
        while (true)
        {
            var klient = nasluch.AcceptTcpClient();
            new Thread(() => Obsluz(klient)) { IsBackground = true }.Start();
        }
    }

    static void Obsluz(TcpClient klient)
    {
        using (klient)
        using (var c = new NpgsqlConnection(pg))
        {
            var s = klient.GetStream();
            try
            {
                c.Open();
                byte typ;
                for (byte[] d; (d = Czytaj(s, out typ)) != null;)
                {
                    if (typ == 0x12) Wyslij(s, Prelogin());
                    else if (typ == 0x10) Wyslij(s, Logowanie());
                    else if (typ == 0x01)
                    {
                        string sql = Encoding.Unicode.GetString(d, BitConverter.ToInt32(d, 0), d.Length - BitConverter.ToInt32(d, 0));
                        Wyslij(s, Odpowiedz(Tsql.Wykonaj(c, sql, new Dictionary<string, object>()), sql));
                    }
                    else if (typ == 0x03) Wyslij(s, Rpc(c, d));
                    else throw new IOException("nieobsługiwany rodzaj pakietu 0x" + typ.ToString("X2"));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("sqlserver: " + e.Message);
            }
        }
    }

    // One message: the packets up to the one with the end-of-message status bit. The reset-connection
    // bit of a pooled connection is ignored.
    static byte[] Czytaj(Stream s, out byte typ)
    {
        var m = new MemoryStream();
        var h = new byte[8];
        typ = 0;
        while (true)
        {
            if (s.ReadAtLeast(h, 8, false) < 8) return null;
            typ = h[0];
            var d = new byte[(h[2] << 8 | h[3]) - 8];
            if (s.ReadAtLeast(d, d.Length, false) < d.Length) return null;
            m.Write(d);
            if ((h[1] & 1) != 0) return m.ToArray();
        }
    }

    static void Wyslij(Stream s, byte[] d)
    {
        byte nr = 1;
        for (int i = 0; ; i += pakiet - 8)
        {
            int n = Math.Min(pakiet - 8, d.Length - i);
            bool ostatni = i + n >= d.Length;
            var p = new byte[n + 8];
            p[0] = 0x04;
            p[1] = (byte)(ostatni ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8);
            p[3] = (byte)(n + 8);
            p[6] = nr++;
            Array.Copy(d, i, p, 8, n);
            s.Write(p);
            if (ostatni) return;
        }
    }

    static byte[] Prelogin()
    {
        // VERSION, ENCRYPTION = ENCRYPT_NOT_SUP (login and data stay in clear), INSTOPT, MARS
        byte[] kody = { 0, 1, 2, 4 };
        byte[][] dane = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        var m = new MemoryStream();
        int przesuniecie = kody.Length * 5 + 1;
        for (int i = 0; i < kody.Length; i++)
        {
            m.Write(new byte[] { kody[i], (byte)(przesuniecie >> 8), (byte)przesuniecie, 0, (byte)dane[i].Length });
            przesuniecie += dane[i].Length;
        }
        m.WriteByte(0xFF);
        foreach (var d in dane) m.Write(d);
        return m.ToArray();
    }

    static byte[] Logowanie()
    {
        var w = new BinaryWriter(new MemoryStream());
        Zmiana(w, 1, BVarchar("erp"), BVarchar("master"));
        Zmiana(w, 7, new byte[] { 5 }, sortowanie, new byte[] { 0 });
        var nazwa = BVarchar("sqlserver stand-in");
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + nazwa.Length + 4));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        w.Write(nazwa);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        Zmiana(w, 4, BVarchar(pakiet.ToString()), BVarchar(pakiet.ToString()));
        Done(w, 0, 0);
        return ((MemoryStream)w.BaseStream).ToArray();
    }

    static void Zmiana(BinaryWriter w, byte typ, params byte[][] czesci)
    {
        int n = 1;
        foreach (var c in czesci) n += c.Length;
        w.Write((byte)0xE3);
        w.Write((ushort)n);
        w.Write(typ);
        foreach (var c in czesci) w.Write(c);
    }

    static byte[] BVarchar(string s)
    {
        var b = new byte[1 + 2 * s.Length];
        b[0] = (byte)s.Length;
        Encoding.Unicode.GetBytes(s, 0, s.Length, b, 1);
        return b;
    }

    static void Done(BinaryWriter w, int status, long wiersze)
    {
        w.Write((byte)0xFD);
        w.Write((ushort)status);
        w.Write((ushort)0);
        w.Write(wiersze);
    }

    // sp_executesql: the statement, the parameter declarations (not needed), then the values.
    static byte[] Rpc(NpgsqlConnection c, byte[] d)
    {
        var r = new BinaryReader(new MemoryStream(d), Encoding.Unicode);
        r.BaseStream.Position = r.ReadInt32();
        int n = r.ReadUInt16();
        string procedura = n == 0xFFFF ? "#" + r.ReadUInt16() : new string(r.ReadChars(n));
        r.ReadUInt16();
        string sql = null;
        var parametry = new Dictionary<string, object>();
        for (int i = 0; r.BaseStream.Position < d.Length; i++)
        {
            string nazwa = new string(r.ReadChars(r.ReadByte()));
            r.ReadByte();
            object v = Wartosc(r);
            if (i == 0) sql = (string)v;
            else if (i > 1) parametry[nazwa.TrimStart('@').ToLowerInvariant()] = v;
        }
        if (procedura != "#10" && !procedura.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            return Odpowiedz(new List<Tsql.Wynik> { new Tsql.Wynik { Blad = "Could not find stored procedure '" + procedura + "'.", Numer = 2812 } }, procedura);
        return Odpowiedz(Tsql.Wykonaj(c, sql, parametry), sql);
    }

    static object Wartosc(BinaryReader r)
    {
        byte t = r.ReadByte();
        if (t == 0x7F) return r.ReadInt64();
        if (t == 0x26 || t == 0x68 || t == 0x6E || t == 0x6F)
        {
            r.ReadByte();
            int n = r.ReadByte();
            if (n == 0) return null;
            var b = r.ReadBytes(n);
            if (t == 0x26) return n == 1 ? b[0] : n == 2 ? BitConverter.ToInt16(b) : n == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
            if (t == 0x68) return b[0] != 0;
            if (t == 0x6E) return (n == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
            return n == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
        }
        if (t == 0x6A || t == 0x6C)
        {
            r.ReadBytes(2);
            byte skala = r.ReadByte();
            int n = r.ReadByte();
            if (n == 0) return null;
            bool ujemna = r.ReadByte() == 0;
            var b = new byte[16];
            r.ReadBytes(n - 1).CopyTo(b, 0);
            return new decimal(BitConverter.ToInt32(b, 0), BitConverter.ToInt32(b, 4), BitConverter.ToInt32(b, 8), ujemna, skala);
        }
        if (t == 0x2A)
        {
            int skala = r.ReadByte(), n = r.ReadByte();
            if (n == 0) return null;
            var b = r.ReadBytes(n);
            long czas = 0;
            for (int i = n - 4; i >= 0; i--) czas = czas << 8 | b[i];
            for (int i = 0; i < 7 - skala; i++) czas *= 10;
            return new DateTime(1, 1, 1).AddDays(b[n - 3] | b[n - 2] << 8 | b[n - 1] << 16).AddTicks(czas);
        }
        if (t == 0xE7 || t == 0xA7)
        {
            int max = r.ReadUInt16();
            r.ReadBytes(5);
            byte[] b;
            if (max == 0xFFFF)
            {
                if (r.ReadUInt64() == ulong.MaxValue) return null;
                var m = new MemoryStream();
                for (uint k; (k = r.ReadUInt32()) != 0;) m.Write(r.ReadBytes((int)k));
                b = m.ToArray();
            }
            else
            {
                int n = r.ReadUInt16();
                if (n == 0xFFFF) return null;
                b = r.ReadBytes(n);
            }
            return (t == 0xE7 ? Encoding.Unicode : Encoding.Latin1).GetString(b);
        }
        throw new IOException("nieobsługiwany typ parametru 0x" + t.ToString("X2"));
    }

    // Per statement: COLMETADATA and ROWs for a result set, then DONE with the row count; an error
    // ends the batch with an ERROR token, which the client raises as a SqlException.
    static byte[] Odpowiedz(List<Tsql.Wynik> wyniki, string sql)
    {
        var w = new BinaryWriter(new MemoryStream());
        for (int i = 0; i < wyniki.Count; i++)
        {
            var x = wyniki[i];
            if (x.Blad != null)
            {
                Console.Error.WriteLine("sqlserver: " + x.Blad + "\n" + sql);
                var tekst = Encoding.Unicode.GetBytes(x.Blad);
                var serwer = BVarchar("sqlserver");
                w.Write((byte)0xAA);
                w.Write((ushort)(4 + 1 + 1 + 2 + tekst.Length + serwer.Length + 1 + 4));
                w.Write(x.Numer);
                w.Write((byte)1);
                w.Write((byte)16);
                w.Write((ushort)x.Blad.Length);
                w.Write(tekst);
                w.Write(serwer);
                w.Write((byte)0);
                w.Write(1);
                Done(w, 0x02, 0);
                break;
            }
            if (x.Kolumny != null) Tabela(w, x);
            Done(w, (i < wyniki.Count - 1 ? 0x01 : 0) | (x.Liczba >= 0 ? 0x10 : 0), Math.Max(x.Liczba, 0));
        }
        if (wyniki.Count == 0) Done(w, 0, 0);
        return ((MemoryStream)w.BaseStream).ToArray();
    }

    static void Tabela(BinaryWriter w, Tsql.Wynik x)
    {
        // i: int, l: bigint, d: decimal with the values' largest scale, t: datetime,
        // s: nvarchar, or nvarchar(max) when a value is longer than 4000 characters
        int n = x.Kolumny.Count;
        var rodzaj = new char[n];
        var skala = new byte[n];
        var dlugi = new bool[n];
        for (int i = 0; i < n; i++)
        {
            var t = x.Typy[i];
            rodzaj[i] = t == typeof(int) || t == typeof(short) ? 'i' : t == typeof(long) ? 'l'
                : t == typeof(decimal) ? 'd' : t == typeof(DateTime) ? 't' : 's';
            foreach (var wiersz in x.Wiersze)
            {
                if (wiersz[i] is decimal d) skala[i] = Math.Max(skala[i], d.Scale);
                if (wiersz[i] is string s && s.Length > 4000) dlugi[i] = true;
            }
        }
        w.Write((byte)0x81);
        w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            w.Write(0);
            w.Write((ushort)1);
            switch (rodzaj[i])
            {
                case 'i': w.Write(new byte[] { 0x26, 4 }); break;
                case 'l': w.Write(new byte[] { 0x26, 8 }); break;
                case 'd': w.Write(new byte[] { 0x6A, 17, 38, skala[i] }); break;
                case 't': w.Write(new byte[] { 0x6F, 8 }); break;
                default:
                    w.Write((byte)0xE7);
                    w.Write((ushort)(dlugi[i] ? 0xFFFF : 8000));
                    w.Write(sortowanie);
                    break;
            }
            w.Write(BVarchar(x.Kolumny[i]));
        }
        foreach (var wiersz in x.Wiersze)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++)
            {
                object v = wiersz[i];
                if (v == null)
                {
                    if (rodzaj[i] != 's') w.Write((byte)0);
                    else if (dlugi[i]) w.Write(ulong.MaxValue);
                    else w.Write((ushort)0xFFFF);
                    continue;
                }
                switch (rodzaj[i])
                {
                    case 'i': w.Write((byte)4); w.Write(Convert.ToInt32(v)); break;
                    case 'l': w.Write((byte)8); w.Write((long)v); break;
                    case 'd':
                        decimal d = (decimal)v, m = Math.Abs(Math.Round(d, skala[i]));
                        for (int k = 0; k < skala[i]; k++) m *= 10;
                        var liczba = new byte[16];
                        new BigInteger(m).ToByteArray(true).CopyTo(liczba, 0);
                        w.Write((byte)17);
                        w.Write((byte)(d < 0 ? 0 : 1));
                        w.Write(liczba);
                        break;
                    case 't':
                        var dt = (DateTime)v;
                        w.Write((byte)8);
                        w.Write((dt.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((uint)Math.Min(25919999, Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3)));
                        break;
                    default:
                        var b = Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                        if (!dlugi[i]) { w.Write((ushort)b.Length); w.Write(b); break; }
                        w.Write((ulong)b.Length);
                        if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                        w.Write(0);
                        break;
                }
            }
        }
    }
}
