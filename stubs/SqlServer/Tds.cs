// Stand-in for SQL Server and the company's database: this file holds the TDS 7.4 wire format
// (MS-TDS) that the stand-in needs: reading and writing little-endian values, TYPE_INFO of
// parameters and columns, and the values of each SQL Server type.
using System.Numerics;
using System.Text;

namespace SqlServerSuplente;

/// <summary>An error that goes to the client as an ERROR token (class 16).</summary>
sealed class ErrorSql(string mensaje, int numero = 50000) : Exception(mensaje)
{
    public int Numero { get; } = numero;
}

/// <summary>Reads a TDS message (little-endian unless said otherwise).</summary>
sealed class Lector(byte[] datos, int inicio = 0)
{
    readonly byte[] b = datos;
    public int Pos = inicio;
    public bool Fin => Pos >= b.Length;
    public int Restante => b.Length - Pos;

    void Exigir(int n) { if (Pos + n > b.Length) throw new ErrorSql("TDS: mensaje truncado"); }
    public byte U8() { Exigir(1); return b[Pos++]; }
    public byte Ver() { Exigir(1); return b[Pos]; }
    public ushort U16() { Exigir(2); var v = (ushort)(b[Pos] | b[Pos + 1] << 8); Pos += 2; return v; }
    public uint U32() { Exigir(4); var v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public int I32() => (int)U32();
    public ulong U64() { Exigir(8); var v = BitConverter.ToUInt64(b, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { Exigir(n); var r = b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
    public string Ucs2(int caracteres) => Encoding.Unicode.GetString(Bytes(caracteres * 2));
    public string BVarchar() => Ucs2(U8());
    public string UsVarchar() => Ucs2(U16());
}

/// <summary>Builds a TDS token stream.</summary>
sealed class Escritor
{
    readonly MemoryStream m = new();
    public void U8(byte v) => m.WriteByte(v);
    public void U16(int v) { m.WriteByte((byte)v); m.WriteByte((byte)(v >> 8)); }
    public void I32(int v) => m.Write(BitConverter.GetBytes(v));
    public void U32(uint v) => m.Write(BitConverter.GetBytes(v));
    public void I64(long v) => m.Write(BitConverter.GetBytes(v));
    public void Bytes(ReadOnlySpan<byte> v) => m.Write(v);
    public void Ucs2(string s) => m.Write(Encoding.Unicode.GetBytes(s));
    public void BVarchar(string s) { U8((byte)s.Length); Ucs2(s); }
    public void UsVarchar(string s) { U16(s.Length); Ucs2(s); }
    public int Largo => (int)m.Length;
    public byte[] ToArray() => m.ToArray();
}

/// <summary>A SQL Server type as TDS describes it (TYPE_INFO), with the reading and writing of its values.</summary>
sealed class TipoTds
{
    // Type codes (MS-TDS 2.2.5.4)
    public const byte INT1 = 0x30, BIT = 0x32, INT2 = 0x34, INT4 = 0x38, DATETIM4 = 0x3A, FLT4 = 0x3B, MONEY = 0x3C,
        DATETIME = 0x3D, FLT8 = 0x3E, MONEY4 = 0x7A, INT8 = 0x7F, GUID = 0x24, INTN = 0x26, DECIMAL = 0x37,
        NUMERIC = 0x3F, BITN = 0x68, DECIMALN = 0x6A, NUMERICN = 0x6C, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F,
        DATEN = 0x28, TIMEN = 0x29, DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B, CHAR = 0x2F, VARCHAR = 0x27,
        BINARY = 0x2D, VARBINARY = 0x25, BIGVARBIN = 0xA5, BIGVARCHR = 0xA7, BIGBINARY = 0xAD, BIGCHAR = 0xAF,
        NVARCHAR = 0xE7, NCHAR = 0xEF, TEXT = 0x23, IMAGE = 0x22, NTEXT = 0x63, XML = 0xF1, NULLTYPE = 0x1F;

    /// <summary>SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, flags CI/AS, sort id 52 (code page 1252).</summary>
    public static readonly byte[] ColacionPorDefecto = [0x09, 0x04, 0xD0, 0x00, 0x34];
    public static readonly Encoding Ansi;
    static TipoTds()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Ansi = Encoding.GetEncoding(1252);
    }

    public byte Tipo;
    public int Largo;          // BYTELEN / USHORT / LONG length of TYPE_INFO (0xFFFF: PLP "max")
    public byte Precision, Escala;
    public byte[]? Colacion;

    public bool Plp => Largo == 0xFFFF && (Tipo is BIGVARBIN or BIGVARCHR or NVARCHAR) || Tipo == XML;
    bool Unicode => Tipo is NVARCHAR or NCHAR or NTEXT;
    bool EsTexto => Tipo is BIGVARCHR or BIGCHAR or NVARCHAR or NCHAR or TEXT or NTEXT or CHAR or VARCHAR;
    bool Fijo => Tipo is BIGCHAR or NCHAR;

    public static TipoTds Int(int bytes) => new() { Tipo = INTN, Largo = bytes };
    public static TipoTds Bit() => new() { Tipo = BITN, Largo = 1 };
    public static TipoTds Float() => new() { Tipo = FLTN, Largo = 8 };
    public static TipoTds Dinero() => new() { Tipo = MONEYN, Largo = 8 };
    public static TipoTds Fecha() => new() { Tipo = DATETIMN, Largo = 8 };
    public static TipoTds Guid() => new() { Tipo = GUID, Largo = 16 };
    public static TipoTds Decimal(byte p, byte s) => new() { Tipo = DECIMALN, Largo = 17, Precision = p, Escala = s };
    public static TipoTds NVarchar(bool max) => new() { Tipo = NVARCHAR, Largo = max ? 0xFFFF : 8000, Colacion = ColacionPorDefecto };
    public static TipoTds VarBinary(bool max) => new() { Tipo = BIGVARBIN, Largo = max ? 0xFFFF : 8000 };

    public string Nombre => Tipo switch
    {
        INT1 => "tinyint", INT2 => "smallint", INT4 => "int", INT8 => "bigint",
        INTN => Largo switch { 1 => "tinyint", 2 => "smallint", 8 => "bigint", _ => "int" },
        BIT or BITN => "bit", FLT4 => "real", FLT8 => "float", FLTN => Largo == 4 ? "real" : "float",
        MONEY => "money", MONEY4 => "smallmoney", MONEYN => Largo == 4 ? "smallmoney" : "money",
        DATETIME => "datetime", DATETIM4 => "smalldatetime", DATETIMN => Largo == 4 ? "smalldatetime" : "datetime",
        DECIMAL or DECIMALN => $"decimal({Precision},{Escala})", NUMERIC or NUMERICN => $"numeric({Precision},{Escala})",
        GUID => "uniqueidentifier", DATEN => "date", TIMEN => "time", DATETIME2N => "datetime2", DATETIMEOFFSETN => "datetimeoffset",
        BIGVARCHR or VARCHAR => Plp ? "varchar(max)" : $"varchar({Largo})", BIGCHAR or CHAR => $"char({Largo})",
        NVARCHAR => Plp ? "nvarchar(max)" : $"nvarchar({Largo / 2})", NCHAR => $"nchar({Largo / 2})",
        BIGVARBIN or VARBINARY => Plp ? "varbinary(max)" : $"varbinary({Largo})", BIGBINARY or BINARY => $"binary({Largo})",
        TEXT => "text", NTEXT => "ntext", IMAGE => "image", XML => "xml", _ => $"0x{Tipo:X2}",
    };

    static int LargoFijo(byte t) => t switch
    {
        INT1 or BIT => 1, INT2 => 2, INT4 or DATETIM4 or FLT4 or MONEY4 => 4,
        MONEY or DATETIME or FLT8 or INT8 => 8, NULLTYPE => 0, _ => -1,
    };

    /// <summary>Reads a TYPE_INFO as it comes in an RPC parameter.</summary>
    public static TipoTds Leer(Lector l)
    {
        var t = new TipoTds { Tipo = l.U8() };
        int fijo = LargoFijo(t.Tipo);
        if (fijo >= 0) { t.Largo = fijo; return t; }
        switch (t.Tipo)
        {
            case GUID: case INTN: case BITN: case FLTN: case MONEYN: case DATETIMN:
            case CHAR: case VARCHAR: case BINARY: case VARBINARY:
                t.Largo = l.U8(); break;
            case DECIMAL: case NUMERIC: case DECIMALN: case NUMERICN:
                t.Largo = l.U8(); t.Precision = l.U8(); t.Escala = l.U8(); break;
            case DATEN: t.Largo = 3; break;
            case TIMEN: case DATETIME2N: case DATETIMEOFFSETN:
                t.Escala = l.U8(); break;
            case BIGVARBIN: case BIGBINARY:
                t.Largo = l.U16(); break;
            case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR:
                t.Largo = l.U16(); t.Colacion = l.Bytes(5); break;
            case TEXT: case NTEXT:
                t.Largo = l.I32(); t.Colacion = l.Bytes(5); break;
            case IMAGE:
                t.Largo = l.I32(); break;
            case XML:
                if (l.U8() != 0) { l.BVarchar(); l.BVarchar(); l.UsVarchar(); }
                break;
            default:
                // Parameter types not listed above, such as sql_variant, table-valued or CLR
                // user-defined types, are rejected here with an error, whereas SQL Server accepts
                // them.
                throw new ErrorSql($"El sustituto de SQL Server no admite el tipo TDS 0x{t.Tipo:X2}");
        }
        return t;
    }

    /// <summary>Writes the TYPE_INFO (for COLMETADATA and RETURNVALUE).</summary>
    public void Escribir(Escritor e)
    {
        e.U8(Tipo);
        if (LargoFijo(Tipo) >= 0) return;
        switch (Tipo)
        {
            case GUID: case INTN: case BITN: case FLTN: case MONEYN: case DATETIMN:
            case CHAR: case VARCHAR: case BINARY: case VARBINARY:
                e.U8((byte)Largo); break;
            case DECIMAL: case NUMERIC: case DECIMALN: case NUMERICN:
                e.U8((byte)Largo); e.U8(Precision); e.U8(Escala); break;
            case DATEN: break;
            case TIMEN: case DATETIME2N: case DATETIMEOFFSETN: e.U8(Escala); break;
            case BIGVARBIN: case BIGBINARY: e.U16(Largo); break;
            case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR:
                e.U16(Largo); e.Bytes(Colacion ?? ColacionPorDefecto); break;
            default:
                // Text, ntext, image and xml cannot be described in COLMETADATA or RETURNVALUE
                // here; they raise an error, whereas SQL Server sends their TYPE_INFO.
                // ParaDevolver turns these types into nvarchar(max) or varbinary(max) for output
                // parameters.
                throw new ErrorSql($"El sustituto de SQL Server no devuelve el tipo {Nombre}");
        }
    }

    /// <summary>The type in which an output parameter of this declared type is sent back.</summary>
    public TipoTds ParaDevolver() => Tipo switch
    {
        TEXT or NTEXT or XML => NVarchar(true),
        IMAGE => VarBinary(true),
        CHAR or VARCHAR => new TipoTds { Tipo = Tipo == CHAR ? BIGCHAR : BIGVARCHR, Largo = Largo, Colacion = ColacionPorDefecto },
        BINARY or VARBINARY => new TipoTds { Tipo = Tipo == BINARY ? BIGBINARY : BIGVARBIN, Largo = Largo },
        _ => this,
    };

    // ---------------------------------------------------------------- values in

    /// <summary>Reads a value (TYPE_VARBYTE) of this type. NULL is null.</summary>
    public object? LeerValor(Lector l)
    {
        int fijo = LargoFijo(Tipo);
        if (fijo >= 0) return fijo == 0 ? null : Decodificar(l.Bytes(fijo), fijo);
        byte[]? datos;
        switch (Tipo)
        {
            case BIGVARBIN: case BIGBINARY: case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR: case XML:
                if (Plp) datos = LeerPlp(l);
                else { int n = l.U16(); datos = n == 0xFFFF ? null : l.Bytes(n); }
                break;
            case TEXT: case NTEXT: case IMAGE:
                {
                    // In RPC parameters: LONGLEN length and the bytes (0xFFFFFFFF = NULL).
                    int n = l.I32();
                    datos = n < 0 ? null : l.Bytes(n);
                    break;
                }
            default:
                {
                    int n = l.U8();
                    datos = n == 0 ? null : l.Bytes(n);
                    break;
                }
        }
        return datos == null ? null : Decodificar(datos, datos.Length);
    }

    static byte[]? LeerPlp(Lector l)
    {
        ulong total = l.U64();
        if (total == ulong.MaxValue) return null;
        var m = new MemoryStream();
        while (true)
        {
            int trozo = l.I32();
            if (trozo == 0) break;
            m.Write(l.Bytes(trozo));
        }
        return m.ToArray();
    }

    object Decodificar(byte[] d, int n)
    {
        switch (Tipo)
        {
            case INT1: case INT2: case INT4: case INT8: case INTN:
                return n switch { 1 => (long)d[0], 2 => (long)BitConverter.ToInt16(d), 4 => (long)BitConverter.ToInt32(d), _ => BitConverter.ToInt64(d) };
            case BIT: case BITN: return d[0] != 0;
            case FLT4: case FLT8: case FLTN: return n == 4 ? (double)BitConverter.ToSingle(d) : BitConverter.ToDouble(d);
            case MONEY: case MONEY4: case MONEYN:
                if (n == 4) return BitConverter.ToInt32(d) / 10000m;
                long alto = BitConverter.ToInt32(d, 0), bajo = BitConverter.ToUInt32(d, 4);
                return (alto << 32 | bajo) / 10000m;
            case DATETIME: case DATETIM4: case DATETIMN:
                if (n == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2));
                return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, 0))
                    .AddMilliseconds((long)(BitConverter.ToUInt32(d, 4) / 0.3 + 0.5));
            case DECIMAL: case NUMERIC: case DECIMALN: case NUMERICN:
                {
                    var mantisa = new BigInteger(d.AsSpan(1, n - 1), isUnsigned: true);
                    if (d[0] == 0) mantisa = -mantisa;
                    try { return (decimal)mantisa / (decimal)BigInteger.Pow(10, Escala); }
                    catch (OverflowException) { return (double)mantisa / Math.Pow(10, Escala); }
                }
            case GUID: return new Guid(d);
            case DATEN: return DateTime.MinValue.AddDays(d[0] | d[1] << 8 | d[2] << 16);
            case TIMEN: return new DateTime(LeerHora(d, 0, n));
            case DATETIME2N:
                {
                    int nh = n - 3;
                    int dias = d[nh] | d[nh + 1] << 8 | d[nh + 2] << 16;
                    return DateTime.MinValue.AddDays(dias).AddTicks(LeerHora(d, 0, nh));
                }
            case DATETIMEOFFSETN:
                {
                    int nh = n - 5;
                    int dias = d[nh] | d[nh + 1] << 8 | d[nh + 2] << 16;
                    var utc = DateTime.MinValue.AddDays(dias).AddTicks(LeerHora(d, 0, nh));
                    return utc.AddMinutes(BitConverter.ToInt16(d, nh + 3));
                }
            case BIGVARBIN: case BIGBINARY: case BINARY: case VARBINARY: case IMAGE:
                return d;
            default:
                if (EsTexto || Tipo == XML) return (Unicode || Tipo == XML ? Encoding.Unicode : Ansi).GetString(d, 0, n);
                throw new ErrorSql($"El sustituto de SQL Server no admite valores del tipo {Nombre}");
        }
    }

    long LeerHora(byte[] d, int desde, int n)
    {
        long v = 0;
        for (int i = n - 1; i >= 0; i--) v = v << 8 | d[desde + i];
        return v * (long)Math.Pow(10, 7 - Escala);
    }

    // ---------------------------------------------------------------- values out

    /// <summary>Writes a value of this type; v is what SQLite gave (long, double, string, byte[], null)
    /// or a CLR value. A value that cannot become this type raises ErrorSql.</summary>
    public void EscribirValor(Escritor e, object? v)
    {
        int fijo = LargoFijo(Tipo);
        if (fijo > 0 && v == null) throw new ErrorSql($"NULL en un tipo no anulable {Nombre}");
        switch (Tipo)
        {
            case INTN: case INT1: case INT2: case INT4: case INT8:
                {
                    if (v == null) { e.U8(0); return; }
                    long x = Conversion.AEntero(v);
                    int n = fijo > 0 ? fijo : Largo;
                    if (fijo < 0) e.U8((byte)n);
                    if (n == 1) e.U8((byte)x); else if (n == 2) e.U16((int)x); else if (n == 4) e.I32(checked((int)x)); else e.I64(x);
                    return;
                }
            case BITN: case BIT:
                if (v == null) { e.U8(0); return; }
                if (fijo < 0) e.U8(1);
                e.U8(Conversion.ABool(v) ? (byte)1 : (byte)0);
                return;
            case FLTN: case FLT4: case FLT8:
                {
                    if (v == null) { e.U8(0); return; }
                    int n = fijo > 0 ? fijo : Largo;
                    if (fijo < 0) e.U8((byte)n);
                    double x = Conversion.ADoble(v);
                    if (n == 4) e.Bytes(BitConverter.GetBytes((float)x)); else e.Bytes(BitConverter.GetBytes(x));
                    return;
                }
            case MONEYN: case MONEY: case MONEY4:
                {
                    if (v == null) { e.U8(0); return; }
                    int n = fijo > 0 ? fijo : Largo;
                    if (fijo < 0) e.U8((byte)n);
                    long x = (long)Math.Round(Conversion.ADecimal(v) * 10000m);
                    if (n == 4) e.I32(checked((int)x)); else { e.I32((int)(x >> 32)); e.U32((uint)x); }
                    return;
                }
            case DATETIMN: case DATETIME: case DATETIM4:
                {
                    if (v == null) { e.U8(0); return; }
                    int n = fijo > 0 ? fijo : Largo;
                    if (fijo < 0) e.U8((byte)n);
                    var f = Conversion.AFecha(v);
                    var dias = (f.Date - new DateTime(1900, 1, 1)).Days;
                    if (n == 4)
                    {
                        int minutos = (int)Math.Round(f.TimeOfDay.TotalMinutes);
                        if (minutos == 1440) { dias++; minutos = 0; }
                        e.U16(dias); e.U16(minutos);
                    }
                    else
                    {
                        long tics = (long)Math.Round(f.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        if (tics >= 300L * 86400) { dias++; tics = 0; }
                        e.I32(dias); e.U32((uint)tics);
                    }
                    return;
                }
            case DECIMALN: case NUMERICN: case DECIMAL: case NUMERIC:
                {
                    if (v == null) { e.U8(0); return; }
                    decimal x = Math.Round(Conversion.ADecimal(v), Math.Min((int)Escala, 28), MidpointRounding.AwayFromZero);
                    // exact: decimal → integer scaled by the declared scale
                    var bits = decimal.GetBits(x);
                    int escalaX = (bits[3] >> 16) & 0xFF;
                    var mantisa = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    mantisa *= BigInteger.Pow(10, Math.Max(0, Escala - escalaX));
                    // Every decimal value is sent as 17 bytes, a sign byte plus a 16-byte
                    // magnitude, whatever its precision. SQL Server sizes it by precision at 5, 9,
                    // 13 or 17 bytes.
                    e.U8(17);
                    e.U8(x < 0 ? (byte)0 : (byte)1);
                    var cuerpo = new byte[16];
                    mantisa.TryWriteBytes(cuerpo, out _, isUnsigned: true);
                    e.Bytes(cuerpo);
                    return;
                }
            case GUID:
                {
                    if (v == null) { e.U8(0); return; }
                    e.U8(16);
                    e.Bytes(Conversion.AGuid(v).ToByteArray());
                    return;
                }
            case DATEN: case TIMEN: case DATETIME2N: case DATETIMEOFFSETN:
                {
                    if (v == null) { e.U8(0); return; }
                    var f = Conversion.AFecha(v);
                    int nh = Escala <= 2 ? 3 : Escala <= 4 ? 4 : 5;
                    var partes = new List<byte>();
                    if (Tipo != DATEN)
                    {
                        long h = f.TimeOfDay.Ticks / (long)Math.Pow(10, 7 - Escala);
                        for (int i = 0; i < nh; i++) partes.Add((byte)(h >> (8 * i)));
                    }
                    if (Tipo != TIMEN)
                    {
                        int dias = (f.Date - DateTime.MinValue).Days;
                        partes.AddRange([(byte)dias, (byte)(dias >> 8), (byte)(dias >> 16)]);
                    }
                    // The time-zone offset is always written as zero minutes, so the value's date
                    // and time are sent as if they were UTC, whereas SQL Server sends the stored
                    // offset.
                    if (Tipo == DATETIMEOFFSETN) partes.AddRange([0, 0]);
                    e.U8((byte)partes.Count);
                    e.Bytes(partes.ToArray());
                    return;
                }
            case BIGVARCHR: case BIGCHAR: case NVARCHAR: case NCHAR:
            case BIGVARBIN: case BIGBINARY:
                {
                    byte[]? datos = null;
                    if (v != null)
                    {
                        if (Tipo is BIGVARBIN or BIGBINARY) datos = Conversion.ABytes(v);
                        else
                        {
                            string s = Conversion.ATexto(v);
                            int maxCar = Plp ? int.MaxValue : Unicode ? Largo / 2 : Largo;
                            if (s.Length > maxCar) s = s[..maxCar];
                            if (Fijo && s.Length < maxCar) s = s.PadRight(maxCar);
                            datos = (Unicode ? Encoding.Unicode : Ansi).GetBytes(s);
                        }
                    }
                    if (Plp)
                    {
                        if (datos == null) { e.I64(-1); return; }
                        e.I64(datos.Length);
                        if (datos.Length > 0) { e.I32(datos.Length); e.Bytes(datos); }
                        e.I32(0);
                        return;
                    }
                    if (datos == null) { e.U16(0xFFFF); return; }
                    if (datos.Length > Largo) datos = datos[..Largo];
                    e.U16(datos.Length);
                    e.Bytes(datos);
                    return;
                }
            default:
                throw new ErrorSql($"El sustituto de SQL Server no devuelve valores del tipo {Nombre}");
        }
    }
}

/// <summary>Writes the tokens of a server reply (MS-TDS 2.2.7).</summary>
static class Fichas
{
    public const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    public const int FINAL = 0x00, MAS = 0x01, ERROR = 0x02, CUENTA = 0x10, ATENCION = 0x20;
    public const string NombreServidor = "EVVIZO-SUSTITUTO";

    public static void Done(Escritor e, byte ficha, int estado, long cuenta = 0)
    {
        e.U8(ficha); e.U16(estado); e.U16(0); e.I64(cuenta);
    }

    public static void Error(Escritor e, int numero, string mensaje, string procedimiento = "")
    {
        var c = new Escritor();
        // Every error goes out with state 1 and class 16, and the line number written after the
        // names is always 1. SQL Server reports each error's own state, severity and batch line.
        c.I32(numero); c.U8(1); c.U8(16);
        c.UsVarchar(mensaje.Length > 4000 ? mensaje[..4000] : mensaje);
        c.BVarchar(NombreServidor); c.BVarchar(Corto(procedimiento)); c.I32(1);
        e.U8(0xAA); e.U16(c.Largo); e.Bytes(c.ToArray());
    }

    public static void EnvCambio(Escritor e, byte tipo, byte[] nuevo, byte[] viejo)
    {
        e.U8(0xE3); e.U16(3 + nuevo.Length + viejo.Length); e.U8(tipo);
        e.U8((byte)nuevo.Length); e.Bytes(nuevo); e.U8((byte)viejo.Length); e.Bytes(viejo);
    }

    public static void EnvCambio(Escritor e, byte tipo, string nuevo, string viejo)
    {
        e.U8(0xE3); e.U16(3 + 2 * (nuevo.Length + viejo.Length)); e.U8(tipo);
        e.BVarchar(nuevo); e.BVarchar(viejo);
    }

    public static void LoginAck(Escritor e)
    {
        const string programa = "Microsoft SQL Server";
        e.U8(0xAD); e.U16(1 + 4 + 1 + 2 * programa.Length + 4);
        e.U8(1);                                   // interface: SQL
        e.Bytes([0x74, 0x00, 0x00, 0x04]);         // TDS 7.4
        e.BVarchar(programa);
        e.Bytes([16, 0, 0x10, 0x00]);              // version 16.0.4096
    }

    public static void Columnas(Escritor e, IReadOnlyList<string> nombres, IReadOnlyList<TipoTds> tipos)
    {
        e.U8(0x81); e.U16(nombres.Count);
        for (int i = 0; i < nombres.Count; i++)
        {
            // Every column is declared with user type 0 and only the nullable flag, whatever the
            // data. SQL Server sets these flags (nullability, identity, computed, updatable) from
            // the column itself.
            e.U32(0); e.U16(0x0001);               // user type; flags: nullable
            tipos[i].Escribir(e);
            e.BVarchar(Corto(nombres[i]));
        }
    }

    public static void Fila(Escritor e, IReadOnlyList<TipoTds> tipos, object?[] fila)
    {
        e.U8(0xD1);
        for (int i = 0; i < tipos.Count; i++) tipos[i].EscribirValor(e, fila[i]);
    }

    public static void EstadoRetorno(Escritor e, int valor) { e.U8(0x79); e.I32(valor); }

    public static void ValorRetorno(Escritor e, int ordinal, string nombre, TipoTds tipo, object? valor)
    {
        e.U8(0xAC); e.U16(ordinal); e.BVarchar(Corto(nombre)); e.U8(0x01);
        e.U32(0); e.U16(0x0001);
        tipo.Escribir(e);
        tipo.EscribirValor(e, valor);
    }

    static string Corto(string s) => s.Length > 128 ? s[..128] : s;
}
