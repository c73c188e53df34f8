// Stand-in for SQL Server and the company's database: this file runs what the client asks on the
// SQLite database (one shared connection, requests serialized by Motor.Cerrojo): stored procedures
// from procedimientos/NAME.sql, inline T-SQL with a small rewrite, transactions as savepoints,
// and the typing of result columns. See Program.cs for the conventions.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerSuplente;

/// <summary>An RPC parameter as it came from the client.</summary>
sealed class Parametro
{
    public string Nombre = "";          // as sent, e.g. "@USUARIO" (empty for positional ones)
    public TipoTds Tipo = TipoTds.Int(4);
    public object? Valor;
    public bool Salida;                 // status flag fByRefValue: output parameter
    public int Ordinal;
    public string Clave => Nombre.TrimStart('@').ToUpperInvariant();
}

/// <summary>One call of an RPC request: by name or by the well-known procedure id.</summary>
sealed class LlamadaRpc
{
    public string Nombre = "";
    public int IdProc;                  // 10 = sp_executesql
    public List<Parametro> Parametros = [];
}

/// <summary>What one statement gave: columns and rows, or a count of changed rows.</summary>
sealed class Resultado
{
    public string[]? Columnas;
    public string?[] Declarados = [];
    public List<object?[]> Filas = [];
    public long Cuenta;
    public bool HayCuenta;
}

/// <summary>A client transaction: a savepoint on the shared SQLite connection.</summary>
sealed class TxAbierta
{
    public long Descriptor;
    public string Nombre = "";
    public bool Confirmada;             // committed, waiting for transactions opened after it
    public bool Anulada;                // undone by the rollback of a transaction opened before it
    public List<string> Puntos = [];    // savepoints made by SqlTransaction.Save
}

sealed class Motor
{
    public readonly object Cerrojo = new();
    readonly SqliteConnection conexion;
    readonly sqlite3 db;
    readonly string dirProcedimientos;
    readonly List<TxAbierta> pila = [];
    long contadorTx;
    static readonly TimeSpan EsperaTx = TimeSpan.FromSeconds(10);
    static readonly Dictionary<string, object?> SinValores = [];

    public Motor(string archivo, string dirFuente)
    {
        dirProcedimientos = Path.Combine(dirFuente, "procedimientos");
        bool nueva = !File.Exists(archivo) || new FileInfo(archivo).Length == 0;
        conexion = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = archivo, Pooling = false }.ToString());
        conexion.Open();
        db = conexion.Handle!;
        if (nueva)
        {
            var esquema = File.ReadAllText(Path.Combine(dirFuente, "esquema.sql"));
            EnPuntoSeguro(() => Ejecutar(esquema, SinValores, false));
            Console.Error.WriteLine($"base creada en {archivo} desde esquema.sql");
        }
    }

    // ------------------------------------------------------------------ requests

    public void Lote(string texto, Escritor salida)
    {
        var e = new Escritor();
        try
        {
            var resultados = EnPuntoSeguro(() => Ejecutar(Reescritura.Tsql(texto), SinValores, true));
            if (resultados.Count == 0) Fichas.Done(e, Fichas.DONE, Fichas.FINAL);
            for (int i = 0; i < resultados.Count; i++)
            {
                var r = resultados[i];
                if (r.Columnas != null) EscribirConjunto(e, r);
                int estado = (i < resultados.Count - 1 ? Fichas.MAS : 0) | (r.HayCuenta ? Fichas.CUENTA : 0);
                Fichas.Done(e, Fichas.DONE, estado, r.HayCuenta ? r.Cuenta : 0);
            }
            salida.Bytes(e.ToArray());
        }
        catch (Exception ex)
        {
            Falla(salida, ex, "");
            Fichas.Done(salida, Fichas.DONE, Fichas.ERROR);
        }
    }

    public void Rpc(LlamadaRpc llamada, bool ultima, Escritor salida)
    {
        int mas = ultima ? 0 : Fichas.MAS;
        var e = new Escritor();
        try
        {
            string texto;
            var valores = new Dictionary<string, object?>();
            IEnumerable<Parametro> conNombre = llamada.Parametros;
            string nombre = llamada.Nombre.Trim();
            if (llamada.IdProc == 10 || nombre.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                if (llamada.Parametros.Count == 0) throw new ErrorSql("sp_executesql sin @stmt");
                texto = Reescritura.Tsql(Conversion.ATexto(llamada.Parametros[0].Valor ?? ""));
                // Skip(2) passes over @stmt and the @params declaration, which is never parsed,
                // unlike SQL Server, which takes the parameter types from that declaration.
                conNombre = llamada.Parametros.Skip(2);
            }
            else if (llamada.IdProc != 0)
                throw new ErrorSql($"El sustituto de SQL Server no admite el procedimiento de sistema número {llamada.IdProc}");
            else
            {
                var archivo = BuscarProcedimiento(nombre)
                    ?? throw new ErrorSql($"Could not find stored procedure '{nombre}'.", 2812);
                // The procedure file runs as written, without the T-SQL rewrite that batches get,
                // so it must hold SQLite statements, unlike SQL Server, which runs a stored T-SQL
                // body.
                texto = File.ReadAllText(archivo);
            }
            // A parameter the client does not send stays out of valores and is bound as NULL, and
            // one the text never uses is ignored; SQL Server instead fails a call that omits a
            // parameter without a default or names one the procedure lacks.
            foreach (var p in conNombre)
                if (p.Nombre != "") valores[p.Clave] = Conversion.ParaSqlite(p.Valor, p.Tipo);

            var resultados = EnPuntoSeguro(() => Ejecutar(texto, valores, llamada.IdProc == 10));

            var salidas = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
            int estadoRetorno = 0;
            foreach (var r in resultados)
            {
                if (r.Columnas != null && r.Columnas.Length > 0 && r.Columnas.All(c => c.StartsWith('@')))
                {
                    // Output convention: a SELECT of "@NAME" columns fills the output parameters.
                    if (r.Filas.Count == 0) continue;
                    for (int i = 0; i < r.Columnas.Length; i++)
                    {
                        if (r.Columnas[i].Equals("@RETURN_VALUE", StringComparison.OrdinalIgnoreCase))
                            estadoRetorno = r.Filas[0][i] == null ? 0 : (int)Conversion.AEntero(r.Filas[0][i]!);
                        else salidas[r.Columnas[i].TrimStart('@')] = r.Filas[0][i];
                    }
                    continue;
                }
                if (r.Columnas != null) EscribirConjunto(e, r);
                Fichas.Done(e, Fichas.DONEINPROC, Fichas.MAS | (r.HayCuenta ? Fichas.CUENTA : 0), r.HayCuenta ? r.Cuenta : 0);
            }
            Fichas.EstadoRetorno(e, estadoRetorno);
            foreach (var p in llamada.Parametros.Where(p => p.Salida))
            {
                salidas.TryGetValue(p.Clave, out var valor);
                try { Fichas.ValorRetorno(e, p.Ordinal, p.Nombre, p.Tipo.ParaDevolver(), valor); }
                catch (Exception ex) when (ex is not ErrorSql)
                {
                    throw new ErrorSql($"Error converting output parameter {p.Nombre} to {p.Tipo.Nombre}: {ex.Message}", 8114);
                }
            }
            Fichas.Done(e, Fichas.DONEPROC, mas);
            salida.Bytes(e.ToArray());
        }
        catch (Exception ex)
        {
            Falla(salida, ex, llamada.Nombre);
            Fichas.Done(salida, Fichas.DONEPROC, Fichas.ERROR | mas);
        }
    }

    static void Falla(Escritor salida, Exception ex, string proc)
    {
        int numero = ex is ErrorSql es ? es.Numero : 50000;
        Console.Error.WriteLine(ex is ErrorSql ? $"   ERROR {numero}: {ex.Message}" : $"   ERROR interno: {ex}");
        Fichas.Error(salida, numero, ex.Message, proc);
    }

    string? BuscarProcedimiento(string nombre)
    {
        var limpio = nombre.Replace("[", "").Replace("]", "");
        // Everything up to the last dot is dropped, so "x.dbo.[P]" and "P" find the same file
        // P.sql, where SQL Server would resolve the database and schema prefix.
        limpio = limpio[(limpio.LastIndexOf('.') + 1)..];
        if (!Directory.Exists(dirProcedimientos)) return null;
        return Directory.EnumerateFiles(dirProcedimientos, "*.sql")
            .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(limpio, StringComparison.OrdinalIgnoreCase));
    }

    static void EscribirConjunto(Escritor e, Resultado r)
    {
        var tipos = Tipado.Tipos(r);
        Fichas.Columnas(e, r.Columnas!, tipos);
        foreach (var fila in r.Filas) Fichas.Fila(e, tipos, fila);
    }

    // ------------------------------------------------------------------ transactions

    public void IniciarTx(Sesion s, Escritor e)
    {
        if (s.Tx != null) throw new ErrorSql("El sustituto de SQL Server no admite transacciones anidadas en una conexión");
        // One client transaction at a time: wait (releasing the lock, so other requests go on) while
        // another connection's transaction is open; past the wait, nest inside it.
        var limite = DateTime.UtcNow + EsperaTx;
        while (pila.Count > 0 && DateTime.UtcNow < limite) Monitor.Wait(Cerrojo, limite - DateTime.UtcNow);
        if (pila.Count > 0)
            Console.Error.WriteLine($"   AVISO: la transacción {pila[^1].Descriptor} de otra conexión sigue abierta tras {EsperaTx.TotalSeconds} s; la nueva se anida en ella");
        var tx = new TxAbierta { Descriptor = ++contadorTx, Nombre = $"tx{contadorTx}" };
        Exec($"SAVEPOINT {tx.Nombre}");
        pila.Add(tx);
        s.Tx = tx;
        Fichas.EnvCambio(e, 8, BitConverter.GetBytes(tx.Descriptor), []);
        Console.Error.WriteLine($"   transacción {tx.Descriptor} abierta ({pila.Count} abiertas)");
    }

    public void TerminarTx(Sesion s, bool confirmar, string punto, Escritor e)
    {
        var tx = s.Tx ?? throw new ErrorSql(confirmar
            ? "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION."
            : "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", confirmar ? 3902 : 3903);
        if (!confirmar && punto != "" && tx.Puntos.Contains(punto))
        {
            if (!tx.Anulada) Exec($"ROLLBACK TO \"{tx.Nombre}_{punto}\"");
            return;
        }
        Terminar(tx, confirmar);
        s.Tx = null;
        Fichas.EnvCambio(e, (byte)(confirmar ? 9 : 10), [], BitConverter.GetBytes(tx.Descriptor));
    }

    public void PuntoTx(Sesion s, string punto)
    {
        var tx = s.Tx ?? throw new ErrorSql("Cannot issue SAVE TRANSACTION when there is no active transaction.", 628);
        if (!tx.Anulada) Exec($"SAVEPOINT \"{tx.Nombre}_{punto}\"");
        tx.Puntos.Add(punto);
    }

    /// <summary>Undoes what a connection left open (connection closed or reset by the pool).</summary>
    public void Reiniciar(Sesion s)
    {
        if (s.Tx == null) return;
        Console.Error.WriteLine($"   transacción {s.Tx.Descriptor} revertida al cerrar o reiniciar la conexión");
        Terminar(s.Tx, false);
        s.Tx = null;
    }

    void Terminar(TxAbierta tx, bool confirmar)
    {
        int i = pila.IndexOf(tx);
        if (i < 0 || tx.Anulada)
        {
            Console.Error.WriteLine($"   transacción {tx.Descriptor}: ya deshecha por la reversión de otra anterior");
            return;
        }
        // A commit only marks the transaction, and its savepoint is released once nothing opened
        // after it is still open. Until then, rolling back a transaction opened before it still
        // undoes its writes, unlike a SQL Server commit.
        if (confirmar) tx.Confirmada = true;
        else
        {
            // Rolling back to this savepoint also undoes what other connections wrote since it
            // opened, and marks each later transaction as undone; in SQL Server a rollback touches
            // only its own transaction.
            Exec($"ROLLBACK TO {tx.Nombre}");
            Exec($"RELEASE {tx.Nombre}");
            for (int j = i + 1; j < pila.Count; j++)
            {
                pila[j].Anulada = true;
                Console.Error.WriteLine($"   AVISO: la transacción {pila[j].Descriptor} queda deshecha por la reversión de {tx.Descriptor}");
            }
            pila.RemoveRange(i, pila.Count - i);
        }
        while (pila.Count > 0 && pila[^1].Confirmada)
        {
            Exec($"RELEASE {pila[^1].Nombre}");
            pila.RemoveAt(pila.Count - 1);
        }
        Console.Error.WriteLine($"   transacción {tx.Descriptor} {(confirmar ? "confirmada" : "revertida")} ({pila.Count} abiertas)");
        Monitor.PulseAll(Cerrojo);
    }

    // ------------------------------------------------------------------ SQLite

    /// <summary>Runs f inside a savepoint: all of its writes, or none when it fails.</summary>
    T EnPuntoSeguro<T>(Func<T> f)
    {
        Exec("SAVEPOINT peticion");
        try
        {
            var r = f();
            Exec("RELEASE peticion");
            return r;
        }
        catch
        {
            Exec("ROLLBACK TO peticion");
            Exec("RELEASE peticion");
            throw;
        }
    }

    void Exec(string sql)
    {
        if (raw.sqlite3_exec(db, sql) != raw.SQLITE_OK) throw new ErrorSql(Mensaje());
    }

    string Mensaje() => raw.sqlite3_errmsg(db).utf8_to_string();

    static readonly Regex Set = new(@"^\s*SET\s", RegexOptions.IgnoreCase);

    /// <summary>Runs each statement of sql in turn; @NAME / :NAME / $NAME parameters take their value
    /// from valores (key: NAME in upper case), or NULL when absent.</summary>
    List<Resultado> Ejecutar(string sql, IReadOnlyDictionary<string, object?> valores, bool tsql)
    {
        var resultados = new List<Resultado>();
        string resto = sql;
        while (!string.IsNullOrWhiteSpace(resto))
        {
            // The option is dropped up to the first ';' or newline, so SET NOCOUNT ON has no
            // effect here: row counts are still sent, unlike SQL Server.
            if (tsql && Set.IsMatch(resto))
            {
                // T-SQL SET options (SET NOCOUNT, SET TEXTSIZE, ...): ignored.
                int fin = resto.IndexOfAny([';', '\n']);
                resto = fin < 0 ? "" : resto[(fin + 1)..];
                continue;
            }
            if (raw.sqlite3_prepare_v2(db, resto, out sqlite3_stmt stmt, out string cola) != raw.SQLITE_OK)
                throw new ErrorSql(Mensaje());
            using (stmt)
            {
                if (cola == resto) break;
                resto = cola ?? "";
                if (stmt == null || stmt.IsInvalid) continue;   // only comments or blanks
                Enlazar(stmt, valores);
                var r = new Resultado();
                int columnas = raw.sqlite3_column_count(stmt);
                if (columnas > 0)
                {
                    r.Columnas = new string[columnas];
                    r.Declarados = new string?[columnas];
                    for (int i = 0; i < columnas; i++)
                    {
                        r.Columnas[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string() ?? "";
                        r.Declarados[i] = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                    }
                }
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    if (columnas == 0) continue;
                    var fila = new object?[columnas];
                    for (int i = 0; i < columnas; i++)
                        fila[i] = raw.sqlite3_column_type(stmt, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(stmt, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(stmt, i).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(stmt, i).ToArray(),
                            _ => null,
                        };
                    r.Filas.Add(fila);
                }
                if (rc != raw.SQLITE_DONE) throw new ErrorSql(Mensaje());
                if (columnas == 0)
                {
                    var verbo = (raw.sqlite3_sql(stmt).utf8_to_string() ?? "").TrimStart();
                    if (Regex.IsMatch(verbo, @"^(INSERT|UPDATE|DELETE|REPLACE)\b", RegexOptions.IgnoreCase))
                    {
                        r.HayCuenta = true;
                        r.Cuenta = raw.sqlite3_changes(db);
                    }
                }
                else
                {
                    r.HayCuenta = true;
                    r.Cuenta = r.Filas.Count;
                }
                resultados.Add(r);
            }
        }
        return resultados;
    }

    static void Enlazar(sqlite3_stmt stmt, IReadOnlyDictionary<string, object?> valores)
    {
        int n = raw.sqlite3_bind_parameter_count(stmt);
        for (int i = 1; i <= n; i++)
        {
            var nombre = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
            if (string.IsNullOrEmpty(nombre) || nombre.Length < 2) continue;
            if (!valores.TryGetValue(nombre[1..].ToUpperInvariant(), out var v) || v == null) continue; // unbound = NULL
            switch (v)
            {
                case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
                case double d: raw.sqlite3_bind_double(stmt, i, d); break;
                case byte[] b: raw.sqlite3_bind_blob(stmt, i, b); break;
                default: raw.sqlite3_bind_text(stmt, i, v.ToString()!); break;
            }
        }
    }
}

/// <summary>Conversions between SQLite values, CLR values and SQL Server types.</summary>
static class Conversion
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly string[] FormatosFecha =
    [
        "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
        "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm", "yyyyMMdd",
    ];

    /// <summary>A parameter value as SQLite stores it: long, double, string, byte[] or null.</summary>
    public static object? ParaSqlite(object? v, TipoTds tipo) => v switch
    {
        null => null,
        bool b => b ? 1L : 0L,
        long or double or byte[] => v,
        decimal m => (double)m,
        DateTime f => TextoFecha(f),
        Guid g => g.ToString("D").ToUpperInvariant(),
        string s when tipo.Tipo is TipoTds.BIGCHAR or TipoTds.NCHAR or TipoTds.CHAR => s.TrimEnd(' '),
        _ => v.ToString(),
    };

    public static string TextoFecha(DateTime f) =>
        f.Ticks % TimeSpan.TicksPerSecond == 0 ? f.ToString("yyyy-MM-dd HH:mm:ss", Inv) : f.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    static ErrorSql NoConvierte(object v, string tipo) =>
        new($"Conversion failed when converting the value '{v}' to data type {tipo}.", 245);

    public static long AEntero(object v) => v switch
    {
        long l => l,
        double d when d >= long.MinValue && d <= long.MaxValue => (long)d,
        bool b => b ? 1 : 0,
        decimal m => (long)m,
        string s when long.TryParse(s.Trim(), NumberStyles.Integer, Inv, out var l) => l,
        string s when double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d) => (long)d,
        _ => throw NoConvierte(v, "int"),
    };

    public static bool ABool(object v) => v switch
    {
        bool b => b,
        string s when s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) => true,
        string s when s.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) => false,
        _ => AEntero(v) != 0,
    };

    public static double ADoble(object v) => v switch
    {
        double d => d,
        long l => l,
        decimal m => (double)m,
        bool b => b ? 1 : 0,
        string s when double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d) => d,
        _ => throw NoConvierte(v, "float"),
    };

    public static decimal ADecimal(object v)
    {
        try
        {
            return v switch
            {
                decimal m => m,
                long l => l,
                double d => (decimal)d,
                bool b => b ? 1 : 0,
                string s when decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out var m) => m,
                _ => throw NoConvierte(v, "decimal"),
            };
        }
        catch (OverflowException) { throw new ErrorSql($"Arithmetic overflow error converting {v} to data type numeric.", 8115); }
    }

    public static DateTime AFecha(object v) => v switch
    {
        DateTime f => f,
        string s when DateTime.TryParseExact(s.Trim(), FormatosFecha, Inv, DateTimeStyles.None, out var f) => f,
        string s when DateTime.TryParse(s.Trim(), Inv, DateTimeStyles.None, out var f) => f,
        _ => throw NoConvierte(v, "datetime"),
    };

    public static Guid AGuid(object v) => v switch
    {
        Guid g => g,
        string s when Guid.TryParse(s.Trim(), out var g) => g,
        byte[] b when b.Length == 16 => new Guid(b),
        _ => throw NoConvierte(v, "uniqueidentifier"),
    };

    public static byte[] ABytes(object v) => v switch
    {
        byte[] b => b,
        string s => TipoTds.Ansi.GetBytes(s),
        _ => throw NoConvierte(v, "varbinary"),
    };

    public static string ATexto(object v) => v switch
    {
        string s => s,
        double d => d.ToString("R", Inv),
        decimal m => m.ToString(Inv),
        long l => l.ToString(Inv),
        bool b => b ? "1" : "0",
        DateTime f => TextoFecha(f),
        Guid g => g.ToString("D").ToUpperInvariant(),
        byte[] b => TipoTds.Ansi.GetString(b),
        _ => Convert.ToString(v, Inv) ?? "",
    };
}

/// <summary>The SQL Server type of each column of a result set.</summary>
static class Tipado
{
    public static TipoTds[] Tipos(Resultado r)
    {
        var tipos = new TipoTds[r.Columnas!.Length];
        for (int i = 0; i < tipos.Length; i++)
        {
            var valores = r.Filas.Select(f => f[i]).Where(v => v != null).Select(v => v!).ToList();
            var tipo = Declarado(r.Declarados[i], valores);
            if (tipo != null && !valores.All(v => Cabe(tipo, v))) tipo = null;
            tipos[i] = tipo ?? Inferido(valores);
        }
        return tipos;
    }

    static readonly Regex PrecisionEscala = new(@"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");

    /// <summary>From the declared column type, as SQLite reports it (e.g. "VARCHAR(50)", "DECIMAL(18,2)").</summary>
    static TipoTds? Declarado(string? declarado, List<object> valores)
    {
        if (string.IsNullOrWhiteSpace(declarado)) return null;
        var d = declarado.ToUpperInvariant();
        if (d.Contains("BIGINT")) return TipoTds.Int(8);
        // The type follows this set's values: an INT column holding a value beyond int32 is sent
        // as bigint, and text columns become nvarchar(max) only when some value passes 4000
        // characters, unlike SQL Server, where the schema alone fixes a column's type.
        if (d.Contains("INT")) return valores.All(v => v is not long l || l is >= int.MinValue and <= int.MaxValue) ? TipoTds.Int(4) : TipoTds.Int(8);
        if (d.StartsWith("BIT") || d.StartsWith("BOOL")) return TipoTds.Bit();
        if (d.Contains("MONEY")) return TipoTds.Dinero();
        if (d.StartsWith("DECIMAL") || d.StartsWith("NUMERIC"))
        {
            var m = PrecisionEscala.Match(d);
            if (m.Success)
            {
                byte p = byte.Parse(m.Groups[1].Value), s = m.Groups[2].Success ? byte.Parse(m.Groups[2].Value) : (byte)0;
                return TipoTds.Decimal(Math.Clamp(p, (byte)1, (byte)38), Math.Min(s, p));
            }
            // no precision declared: scale from the values (at most 10)
            int escala = valores.Select(v => v is double x ? Escala(x) : 0).DefaultIfEmpty(0).Max();
            return TipoTds.Decimal(38, (byte)Math.Min(escala, 10));
        }
        if (d.Contains("FLOA") || d.Contains("REAL") || d.Contains("DOUB")) return TipoTds.Float();
        if (d.Contains("DATE") || d.Contains("TIME")) return TipoTds.Fecha();
        if (d.Contains("UNIQUEIDENTIFIER") || d.Contains("GUID")) return TipoTds.Guid();
        if (d.Contains("CHAR") || d.Contains("TEXT") || d.Contains("CLOB") || d.Contains("XML"))
            return TipoTds.NVarchar(valores.Any(v => Conversion.ATexto(v).Length > 4000));
        if (d.Contains("BLOB") || d.Contains("BINARY") || d.Contains("IMAGE"))
            return TipoTds.VarBinary(valores.Any(v => v is byte[] b && b.Length > 8000 || v is string s && s.Length > 8000));
        return null;
    }

    static int Escala(double x)
    {
        try
        {
            var m = (decimal)x;
            return (decimal.GetBits(m)[3] >> 16) & 0xFF;
        }
        catch (OverflowException) { return 0; }
    }

    static bool Cabe(TipoTds tipo, object v)
    {
        try
        {
            tipo.EscribirValor(new Escritor(), v);
            return true;
        }
        catch (Exception) { return false; }
    }

    /// <summary>Without a declared type: from the values of the set.</summary>
    static TipoTds Inferido(List<object> valores)
    {
        if (valores.Count == 0) return TipoTds.NVarchar(false);
        if (valores.All(v => v is byte[]))
            return TipoTds.VarBinary(valores.Any(v => ((byte[])v).Length > 8000));
        if (valores.Any(v => v is string or byte[]))
            return TipoTds.NVarchar(valores.Any(v => Conversion.ATexto(v).Length > 4000));
        if (valores.Any(v => v is double)) return TipoTds.Float();
        return valores.All(v => v is long l && l is >= int.MinValue and <= int.MaxValue) ? TipoTds.Int(4) : TipoTds.Int(8);
    }
}

/// <summary>The smallest rewrite of T-SQL forms into SQLite, for inline SQL (batches, sp_executesql).</summary>
static class Reescritura
{
    static readonly (Regex, string)[] Reglas =
    [
        (new(@"\[([^\[\]]*)\]"), "\"$1\""),
        (new(@"(?<![\w""])(""dbo""|dbo)\.", RegexOptions.IgnoreCase), ""),
        (new(@"\bGETDATE\s*\(\s*\)", RegexOptions.IgnoreCase), "datetime('now','localtime')"),
        (new(@"\bISNULL\s*\(", RegexOptions.IgnoreCase), "IFNULL("),
        (new(@"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", RegexOptions.IgnoreCase), "last_insert_rowid()"),
        (new(@"@@ROWCOUNT\b", RegexOptions.IgnoreCase), "changes()"),
        (new(@"@@VERSION\b", RegexOptions.IgnoreCase), "'Microsoft SQL Server (sustituto sobre SQLite)'"),
    ];
    static readonly Regex Top = new(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?\s+", RegexOptions.IgnoreCase);
    static readonly Regex PrefijoN = new(@"(?<![\w@#$])[Nn]$");

    public static string Tsql(string sql)
    {
        // Split into code and 'literal' parts so that only code is rewritten.
        var sb = new StringBuilder();
        int i = 0;
        while (i < sql.Length)
        {
            int j = sql.IndexOf('\'', i);
            if (j < 0) j = sql.Length;
            var codigo = sql[i..j];
            foreach (var (regla, por) in Reglas) codigo = regla.Replace(codigo, por);
            if (j < sql.Length) codigo = PrefijoN.Replace(codigo, "");   // N'texto' → 'texto'
            sb.Append(codigo);
            if (j >= sql.Length) break;
            int k = j + 1;
            while (k < sql.Length)
            {
                if (sql[k] == '\'')
                {
                    if (k + 1 < sql.Length && sql[k + 1] == '\'') { k += 2; continue; }
                    break;
                }
                k++;
            }
            int fin = Math.Min(k + 1, sql.Length);
            sb.Append(sql, j, fin - j);
            i = fin;
        }
        var r = sb.ToString();
        // Top is anchored at the start, so only text that begins with SELECT [DISTINCT] TOP n is
        // rewritten, with LIMIT appended at the very end. For example, "SELECT TOP 5 * FROM T;"
        // becomes "SELECT * FROM T LIMIT 5;". TOP in a later statement or a subquery is left
        // unchanged, where SQL Server accepts it.
        var top = Top.Match(r);
        if (top.Success)
        {
            r = Top.Replace(r, "$1", 1).TrimEnd();
            bool puntoYComa = r.EndsWith(';');
            if (puntoYComa) r = r[..^1];
            r = $"{r} LIMIT {top.Groups[2].Value}{(puntoYComa ? ";" : "")}";
        }
        return r;
    }
}
