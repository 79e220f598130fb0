// Part of the SQL Server stand-in (development and tests only): rewrites the T-SQL that the
// program uses for PostgreSQL and runs it through Npgsql. It covers only that T-SQL: [names],
// string +, CHAR(n), SELECT [DISTINCT] TOP n, case-insensitive LIKE, -- comments, @parameters,
// declare/set at the head of a batch, CONVERT(VARCHAR(n), x, 120 or 1), SYSDATETIME(), and in DDL
// int identity(1,1), money, datetime and varchar(max). Parameters go to PostgreSQL untyped, so
// that it infers their types as SQL Server converts them (e.g. a 'yyyyMMdd' string to a date).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

static class Tsql
{
    public sealed class Wynik
    {
        public List<string> Kolumny;
        public List<Type> Typy;
        public List<object[]> Wiersze = new List<object[]>();
        public long Liczba = -1;
        public string Blad;
        public int Numer;
    }

    const RegexOptions bezWielkosci = RegexOptions.IgnoreCase;

    // Runs a batch statement by statement; an error ends it and is the last result.
    public static List<Wynik> Wykonaj(NpgsqlConnection c, string sql, Dictionary<string, object> parametry)
    {
        var wyniki = new List<Wynik>();
        var literaly = new List<string>();
        var pisownia = new Dictionary<string, string>();
        try
        {
            string tekst = Naglowek(c, Maskuj(sql, literaly, pisownia), literaly, parametry);
            // Statements are separated only at ';' here. Literals are already masked, so a ';'
            // inside a string does not split. SQL Server also runs statements that have no
            // separator between them, but this stub would send those to PostgreSQL as one
            // statement.
            foreach (string instrukcja in tekst.Split(';'))
                if (instrukcja.Trim() != "") wyniki.Add(Instrukcja(c, instrukcja, literaly, parametry, pisownia));
        }
        catch (PostgresException e)
        {
            // A unique violation (SQLSTATE 23505) is reported as 2627, which is SQL Server's
            // number for a duplicate key. Every other PostgreSQL error becomes 50000 in this stub,
            // whereas SQL Server gives each error its own number.
            wyniki.Add(new Wynik { Blad = e.MessageText, Numer = e.SqlState == "23505" ? 2627 : 50000 });
        }
        catch (ArgumentException e)
        {
            wyniki.Add(new Wynik { Blad = e.Message, Numer = 137 });
        }
        return wyniki;
    }

    // String literals become \u0001n\u0002 placeholders, comments go, [names] become quoted lower-case
    // names. Every name is remembered as first spelled, to give result columns that spelling.
    static string Maskuj(string sql, List<string> literaly, Dictionary<string, string> pisownia)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            if (sql[i] == '\'')
            {
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == '\'' && (j + 1 == sql.Length || sql[j + 1] != '\''))) j += sql[j] == '\'' ? 2 : 1;
                sb.Append(Literal(literaly, sql.Substring(i + 1, Math.Min(j, sql.Length) - i - 1)));
                i = j;
            }
            else if (sql[i] == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n') i++;
                sb.Append('\n');
            }
            else if (sql[i] == '[')
            {
                int j = sql.IndexOf(']', i);
                string nazwa = sql.Substring(i + 1, j - i - 1);
                pisownia.TryAdd(nazwa.ToLowerInvariant(), nazwa);
                sb.Append('"').Append(nazwa.ToLowerInvariant()).Append('"');
                i = j;
            }
            else sb.Append(sql[i]);
        }
        foreach (Match m in Regex.Matches(sb.ToString(), @"(?<![@\w""])[\p{L}_][\p{L}\p{N}_]*"))
            pisownia.TryAdd(m.Value.ToLowerInvariant(), m.Value);
        return sb.ToString();
    }

    static string Literal(List<string> literaly, string tresc)
    {
        literaly.Add("'" + tresc + "'");
        return "\u0001" + (literaly.Count - 1) + "\u0002";
    }

    // "declare @v typ" and "set @v = 'tekst'" or "set @v = (select ...)" at the head of a batch.
    static string Naglowek(NpgsqlConnection c, string tekst, List<string> literaly, Dictionary<string, object> parametry)
    {
        while (true)
        {
            var m = Regex.Match(tekst, @"^\s*declare\s+@(\w+)\s+\w+(\s*\(\s*\w+\s*\))?", bezWielkosci);
            if (m.Success)
            {
                parametry.TryAdd(m.Groups[1].Value.ToLowerInvariant(), null);
                tekst = tekst.Substring(m.Length);
                continue;
            }
            m = Regex.Match(tekst, @"^\s*set\s+@(\w+)\s*=\s*(\u0001\d+\u0002|\()", bezWielkosci);
            if (!m.Success) return tekst;
            var wartosc = m.Groups[2];
            int koniec = wartosc.Value == "(" ? Nawias(tekst, wartosc.Index) + 1 : wartosc.Index + wartosc.Length;
            var w = Instrukcja(c, "select " + tekst.Substring(wartosc.Index, koniec - wartosc.Index), literaly, parametry, null);
            parametry[m.Groups[1].Value.ToLowerInvariant()] = w.Wiersze.Count > 0 ? w.Wiersze[0][0] : null;
            tekst = tekst.Substring(koniec);
        }
    }

    static Wynik Instrukcja(NpgsqlConnection c, string tekst, List<string> literaly, Dictionary<string, object> parametry, Dictionary<string, string> pisownia)
    {
        var cmd = new NpgsqlCommand { Connection = c };
        var numery = new Dictionary<string, int>();
        tekst = Regex.Replace(Przepisz(tekst, literaly), @"@(\w+)", m =>
        {
            string nazwa = m.Groups[1].Value.ToLowerInvariant();
            if (!parametry.TryGetValue(nazwa, out object v))
                throw new ArgumentException("Must declare the scalar variable \"" + m.Value + "\".");
            if (!numery.TryGetValue(nazwa, out int k))
            {
                cmd.Parameters.Add(new NpgsqlParameter { Value = Tekst(v), NpgsqlDbType = NpgsqlDbType.Unknown });
                k = numery[nazwa] = cmd.Parameters.Count;
            }
            return "$" + k;
        });
        cmd.CommandText = Regex.Replace(tekst, "\u0001(\\d+)\u0002", m => literaly[int.Parse(m.Groups[1].Value)]);
        var w = new Wynik();
        using (cmd)
        using (var r = cmd.ExecuteReader())
        {
            if (r.FieldCount == 0)
            {
                w.Liczba = r.RecordsAffected;
                return w;
            }
            w.Kolumny = new List<string>();
            w.Typy = new List<Type>();
            for (int i = 0; i < r.FieldCount; i++)
            {
                string nazwa = r.GetName(i);
                w.Kolumny.Add(nazwa == "?column?" ? "" : pisownia != null && pisownia.TryGetValue(nazwa, out string p) ? p : nazwa);
                w.Typy.Add(r.GetFieldType(i));
            }
            while (r.Read())
            {
                var wiersz = new object[r.FieldCount];
                r.GetValues(wiersz);
                for (int i = 0; i < wiersz.Length; i++) if (wiersz[i] is DBNull) wiersz[i] = null;
                w.Wiersze.Add(wiersz);
            }
            w.Liczba = w.Wiersze.Count;
        }
        return w;
    }

    static object Tekst(object v)
    {
        if (v == null) return DBNull.Value;
        if (v is DateTime d) return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        if (v is bool b) return b ? "1" : "0";
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    static string Przepisz(string t, List<string> literaly)
    {
        t = Regex.Replace(t, @"\blike\b", "ilike", bezWielkosci);
        t = Regex.Replace(t, @"\bchar\s*\(", "chr(", bezWielkosci);
        t = Regex.Replace(t, @"\bsysdatetime\s*\(\s*\)", "localtimestamp", bezWielkosci);
        t = Regex.Replace(t, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)", "serial", bezWielkosci);
        t = Regex.Replace(t, @"\bmoney\b", "numeric(19,4)", bezWielkosci);
        t = Regex.Replace(t, @"\bdatetime\b", "timestamp(3)", bezWielkosci);
        t = Regex.Replace(t, @"\bvarchar\s*\(\s*max\s*\)", "text", bezWielkosci);
        string limit = "";
        t = Regex.Replace(t, @"\b(select\s+(distinct\s+)?)top\s+(\d+)", m => { limit = " limit " + m.Groups[3].Value; return m.Groups[1].Value; }, bezWielkosci);
        // CONVERT(VARCHAR(n), x, 120) for a date, CONVERT(VARCHAR(n), x, 1) for money; innermost first
        for (Match m; (m = Regex.Match(t, @"\bconvert\s*\(", bezWielkosci | RegexOptions.RightToLeft)).Success;)
        {
            int koniec = Nawias(t, m.Index + m.Length - 1);
            var argumenty = Argumenty(t.Substring(m.Index + m.Length, koniec - m.Index - m.Length));
            string wzor = argumenty.Count < 3 ? null : argumenty[2].Trim() == "120" ? "YYYY-MM-DD HH24:MI:SS" : "FM999,999,999,999,990.00";
            string wyrazenie = wzor == null ? "cast((" + argumenty[1] + ") as text)" : "to_char((" + argumenty[1] + "), " + Literal(literaly, wzor) + ")";
            var dlugosc = Regex.Match(argumenty[0], @"\(\s*(\d+)\s*\)");
            if (dlugosc.Success) wyrazenie = "left(" + wyrazenie + ", " + dlugosc.Groups[1].Value + ")";
            t = t.Substring(0, m.Index) + wyrazenie + t.Substring(koniec + 1);
        }
        return t + limit;
    }

    static int Nawias(string t, int otwarcie)
    {
        for (int i = otwarcie, glebokosc = 0; i < t.Length; i++)
        {
            if (t[i] == '(') glebokosc++;
            else if (t[i] == ')' && --glebokosc == 0) return i;
        }
        throw new ArgumentException("Incorrect syntax: missing ')'.");
    }

    static List<string> Argumenty(string t)
    {
        var lista = new List<string>();
        int glebokosc = 0, poczatek = 0;
        for (int i = 0; i < t.Length; i++)
        {
            if (t[i] == '(') glebokosc++;
            else if (t[i] == ')') glebokosc--;
            else if (t[i] == ',' && glebokosc == 0)
            {
                lista.Add(t.Substring(poczatek, i - poczatek));
                poczatek = i + 1;
            }
        }
        lista.Add(t.Substring(poczatek));
        return lista;
    }
}
