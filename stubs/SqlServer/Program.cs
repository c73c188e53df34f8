// Stand-in for SQL Server and the company's database (SQL Server can't be had here).
//
//   dotnet run --project stubs/SqlServer -- PORT DBFILE [SOURCE_FOLDER]
//
// Listens on 127.0.0.1:PORT and speaks the part of TDS 7.4 (MS-TDS) that Mono's System.Data.SqlClient
// uses: PRELOGIN (encryption NOT_SUP, so no TLS), LOGIN7 (any login is accepted), SQL batches, RPC
// (stored procedures by name, sp_executesql), transaction manager requests, attention. Prints
// "listo en 127.0.0.1:PORT" on stdout once listening; logs every request to stderr.
//
// Data: DBFILE is a SQLite file. When it is missing or empty it is created from esquema.sql.
// esquema.sql and procedimientos/ are looked up in SOURCE_FOLDER, else in the first folder holding
// esquema.sql walking up from the program's folder (that is, this project's folder).
//
// Stored procedures: procedimientos/NAME.sql (file name = procedure name, case-insensitive, any
// "dbo." or other schema prefix dropped) holds SQLite statements run in order. Each RPC parameter is
// bound by its name (@NAME, also :NAME / $NAME); a parameter the text does not use is ignored, one the
// client did not send is NULL. Values given to SQLite: bit → 0/1, integers → integer, float/real/
// decimal/money → real, datetime → text 'yyyy-MM-dd HH:mm:ss' (with '.fff' when it has milliseconds),
// uniqueidentifier → upper-case text, char/nchar → text without trailing blanks, binary → blob.
// Each statement that returns columns is a result set sent to the client, except:
//   * OUTPUT convention: a SELECT whose column names all start with '@' (write them as
//     SELECT x AS "@CODUSU", y AS "@MSG") is not sent; its first row fills the output parameters of
//     those names (names with no output parameter are ignored); a column "@RETURN_VALUE" sets the
//     procedure's return status (RETURNSTATUS, 0 by default). Output parameters never filled come back
//     NULL. Each output value is sent back in the type the client declared for that parameter.
// A procedure runs inside a savepoint: when a statement fails, its writes are undone and the client
// gets the SQLite message as an error (class 16, SqlException). An unknown procedure gives error 2812
// "Could not find stored procedure 'NAME'.".
//
// Inline SQL (batches and sp_executesql's @stmt) runs on SQLite after the smallest rewrite of T-SQL:
// SELECT [DISTINCT] TOP n ... → ... LIMIT n (a single statement), GETDATE() → datetime('now','localtime'),
// ISNULL( → IFNULL(, "dbo." dropped, [x] → "x", N'..' → '..', SCOPE_IDENTITY()/@@IDENTITY →
// last_insert_rowid(), @@ROWCOUNT → changes(). T-SQL SET statements are ignored.
//
// Types of result columns: from the SQLite declared column type when there is one: *INT* → int
// (bigint when a value does not fit, BIGINT → bigint), BIT/BOOL → bit, FLOAT/REAL/DOUBLE → float,
// DECIMAL(p,s)/NUMERIC(p,s) → decimal(p,s) (without (p,s): decimal(38, scale of the values)),
// MONEY → money, DATE/TIME (DATETIME, DATE, SMALLDATETIME, ...) → datetime (values stored as text
// 'yyyy-MM-dd HH:mm:ss[.fff]'), CHAR/VARCHAR/NVARCHAR/TEXT → nvarchar (nvarchar(max) past 4000
// characters), BLOB/BINARY/IMAGE → varbinary, UNIQUEIDENTIFIER → uniqueidentifier. Without a declared
// type (expressions such as COUNT(*), CASE, SUM) or when a value does not fit the declared type, from
// the values of the set: all integers within int32 → int, other integers → bigint, any real → float,
// any text → nvarchar, all NULL → nvarchar.
//
// Simplifications (this is not SQL Server): there is ONE SQLite connection for the whole server and
// requests run one at a time under a lock. A client transaction (SqlConnection.BeginTransaction) is a
// savepoint on that shared connection: requests from other connections run inside it and see its
// uncommitted writes (so a transaction held open on one connection while others read and write, as
// Guia.Adicionar does, never blocks), and rolling it back also undoes what other connections wrote
// meanwhile. Only one client transaction is open at a time: a BEGIN from another connection waits
// (other requests go on) until it ends; after 10 s it is nested inside it instead (logged): then its
// writes last only if the outer one commits, and rolling back the outer one undoes them too. A
// connection closed or reset by the pool with an open transaction rolls it back. Not supported: TLS, MARS, EXEC inside
// inline SQL, T-SQL control flow (IF, DECLARE, BEGIN...END) in inline SQL, sp_prepare/sp_execute,
// cursors, sql_variant, UDT, table-valued parameters, bulk copy.
using System.Net;
using System.Net.Sockets;

namespace SqlServerSuplente;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2 || !int.TryParse(args[0], out int puerto))
        {
            Console.Error.WriteLine("uso: SqlServer PUERTO ARCHIVO_SQLITE [CARPETA_CON_esquema.sql]");
            return 2;
        }
        string? fuente = args.Length > 2 ? args[2] : BuscarFuente();
        if (fuente == null || !File.Exists(Path.Combine(fuente, "esquema.sql")))
        {
            Console.Error.WriteLine("no se encuentra esquema.sql (páselo como tercer argumento: la carpeta stubs/SqlServer)");
            return 2;
        }
        var motor = new Motor(Path.GetFullPath(args[1]), fuente);
        var oyente = new TcpListener(IPAddress.Loopback, puerto);
        oyente.Start();
        Console.WriteLine($"listo en 127.0.0.1:{puerto}");
        Console.Out.Flush();
        Console.Error.WriteLine($"procedimientos en {Path.Combine(fuente, "procedimientos")}");
        int siguiente = 0;
        while (true)
        {
            var cliente = oyente.AcceptTcpClient();
            cliente.NoDelay = true;
            var sesion = new Sesion(cliente, motor, Interlocked.Increment(ref siguiente));
            new Thread(sesion.Atender) { IsBackground = true }.Start();
        }
    }

    static string? BuscarFuente()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "esquema.sql"))) return d.FullName;
        var aqui = Path.Combine(Environment.CurrentDirectory, "stubs", "SqlServer");
        return File.Exists(Path.Combine(aqui, "esquema.sql")) ? aqui : null;
    }
}
