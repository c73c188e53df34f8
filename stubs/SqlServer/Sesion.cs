// Stand-in for SQL Server and the company's database: this file is one client connection, the
// TDS message exchange (PRELOGIN, LOGIN7, SQL batch, RPC, transaction manager, attention).
using System.Net.Sockets;
using System.Text;

namespace SqlServerSuplente;

sealed class Sesion(TcpClient cliente, Motor motor, int id)
{
    // Packet types (MS-TDS 2.2.3.1.1)
    const byte LOTE = 1, RPC = 3, ATENCION = 6, GESTOR_TX = 14, LOGIN7 = 16, PRELOGIN = 18, RESPUESTA = 4;
    const byte FIN_MENSAJE = 0x01, REINICIAR_CONEXION = 0x08;

    readonly NetworkStream red = cliente.GetStream();
    int tamPaquete = 4096, tamPendiente;
    string baseDatos = "master";
    public TxAbierta? Tx;

    public void Atender()
    {
        try
        {
            while (LeerMensaje() is var (tipo, estado, datos))
            {
                var e = new Escritor();
                switch (tipo)
                {
                    case PRELOGIN: Prelogin(e); break;
                    case LOGIN7: Login(datos, e); break;
                    case LOTE: case RPC: case GESTOR_TX:
                        // One engine-wide lock covers every batch, RPC and transaction request of
                        // every connection, so all requests run one at a time, whereas SQL Server
                        // runs sessions concurrently.
                        lock (motor.Cerrojo)
                        {
                            if ((estado & REINICIAR_CONEXION) != 0) motor.Reiniciar(this);
                            var lector = new Lector(datos);
                            SaltarEncabezados(lector);
                            if (tipo == LOTE) Lote(lector, e);
                            else if (tipo == RPC) Rpc(lector, e);
                            else GestorTx(lector, e);
                        }
                        break;
                    case ATENCION:
                        // An attention is only acknowledged. Each request has already run to
                        // completion before the next message is read, so nothing is cancelled,
                        // whereas SQL Server stops the running request.
                        Fichas.Done(e, Fichas.DONE, Fichas.ATENCION);
                        break;
                    default:
                        Log($"paquete de tipo {tipo} no admitido");
                        Fichas.Error(e, 50000, $"El sustituto de SQL Server no admite paquetes de tipo {tipo}");
                        Fichas.Done(e, Fichas.DONE, Fichas.ERROR);
                        break;
                }
                Enviar(e.ToArray());
                if (tamPendiente > 0) { tamPaquete = tamPendiente; tamPendiente = 0; }
            }
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception ex) { Log($"conexión terminada por error: {ex}"); }
        finally
        {
            lock (motor.Cerrojo) motor.Reiniciar(this);
            cliente.Close();
        }
    }

    void Log(string texto) => Console.Error.WriteLine($"[{id}] {texto}");

    // ------------------------------------------------------------------ packets

    (byte tipo, byte estado, byte[] datos)? LeerMensaje()
    {
        var datos = new MemoryStream();
        byte tipo = 0, estado = 0;
        var cabecera = new byte[8];
        for (bool primero = true; ; primero = false)
        {
            int leidos = red.ReadAtLeast(cabecera, 8, throwOnEndOfStream: false);
            if (leidos < 8)
            {
                if (primero) return null;
                throw new IOException("conexión cortada a mitad de mensaje");
            }
            if (primero) { tipo = cabecera[0]; estado = cabecera[1]; }
            int largo = cabecera[2] << 8 | cabecera[3];
            var cuerpo = new byte[largo - 8];
            red.ReadExactly(cuerpo);
            datos.Write(cuerpo);
            if ((cabecera[1] & FIN_MENSAJE) != 0) return (tipo, estado, datos.ToArray());
        }
    }

    void Enviar(byte[] fichas)
    {
        int maximo = tamPaquete - 8, pos = 0;
        byte numero = 1;
        do
        {
            int n = Math.Min(maximo, fichas.Length - pos);
            bool ultimo = pos + n >= fichas.Length;
            var paquete = new byte[8 + n];
            paquete[0] = RESPUESTA;
            paquete[1] = ultimo ? FIN_MENSAJE : (byte)0;
            paquete[2] = (byte)((8 + n) >> 8); paquete[3] = (byte)(8 + n);
            paquete[4] = 0; paquete[5] = (byte)(50 + id % 200);
            paquete[6] = numero++;
            Array.Copy(fichas, pos, paquete, 8, n);
            red.Write(paquete);
            pos += n;
        } while (pos < fichas.Length);
    }

    static void SaltarEncabezados(Lector l)
    {
        // ALL_HEADERS (TDS 7.2+): total length, then headers (transaction descriptor, ...).
        // The descriptor is not needed: transactions are tracked per connection.
        int total = l.I32();
        l.Pos += total - 4;
    }

    // ------------------------------------------------------------------ login

    void Prelogin(Escritor e)
    {
        // Options: VERSION, ENCRYPTION = NOT_SUP (no TLS), INSTOPT, THREADID, MARS = off.
        (byte opcion, byte[] valor)[] opciones =
        [
            (0x00, [16, 0, 0x10, 0x00, 0, 0]),
            (0x01, [0x02]),
            (0x02, [0x00]),
            (0x03, []),
            (0x04, [0x00]),
        ];
        int pos = opciones.Length * 5 + 1;
        foreach (var (opcion, valor) in opciones)
        {
            e.U8(opcion); e.U8((byte)(pos >> 8)); e.U8((byte)pos); e.U8(0); e.U8((byte)valor.Length);
            pos += valor.Length;
        }
        e.U8(0xFF);
        foreach (var (_, valor) in opciones) e.Bytes(valor);
    }

    void Login(byte[] datos, Escritor e)
    {
        var l = new Lector(datos);
        l.Pos = 8;
        int pedido = l.I32();
        string Campo(int desplazamiento)
        {
            var c = new Lector(datos, desplazamiento);
            int ib = c.U16(), cch = c.U16();
            return cch == 0 ? "" : new Lector(datos, ib).Ucs2(cch);
        }
        // The password is never read and no login is refused, whereas SQL Server authenticates the
        // user.
        string usuario = Campo(40), aplicacion = Campo(48), bd = Campo(68);
        if (bd != "") baseDatos = bd;
        int nuevo = pedido is >= 512 and <= 32767 ? pedido : 4096;
        Log($"LOGIN usuario '{usuario}' aplicación '{aplicacion}' base '{baseDatos}' paquete {nuevo}");
        Fichas.EnvCambio(e, 1, baseDatos, "master");
        Fichas.EnvCambio(e, 7, TipoTds.ColacionPorDefecto, []);
        Fichas.LoginAck(e);
        Fichas.EnvCambio(e, 4, nuevo.ToString(), tamPaquete.ToString());
        Fichas.Done(e, Fichas.DONE, Fichas.FINAL);
        tamPendiente = nuevo;                           // in force once this reply is sent
    }

    // ------------------------------------------------------------------ requests

    void Lote(Lector l, Escritor e)
    {
        var texto = l.Ucs2(l.Restante / 2);
        Log($"LOTE {texto.Trim()}");
        motor.Lote(texto, e);
    }

    void Rpc(Lector l, Escritor e)
    {
        var llamadas = new List<LlamadaRpc>();
        while (!l.Fin)
        {
            var llamada = new LlamadaRpc();
            int largo = l.U16();
            if (largo == 0xFFFF) llamada.IdProc = l.U16();
            else llamada.Nombre = l.Ucs2(largo);
            if (llamada.IdProc == 10) llamada.Nombre = "sp_executesql";
            l.U16();                                        // option flags
            while (!l.Fin)
            {
                byte siguiente = l.Ver();
                if (siguiente is 0x80 or 0xFE or 0xFF) { l.U8(); break; }   // next RPC of the batch
                var p = new Parametro { Ordinal = llamada.Parametros.Count, Nombre = l.BVarchar() };
                byte estado = l.U8();
                p.Salida = (estado & 0x01) != 0;
                p.Tipo = TipoTds.Leer(l);
                p.Valor = p.Tipo.LeerValor(l);
                llamada.Parametros.Add(p);
            }
            llamadas.Add(llamada);
        }
        for (int i = 0; i < llamadas.Count; i++)
        {
            var ll = llamadas[i];
            Log($"RPC {ll.Nombre}{Describir(ll)}");
            motor.Rpc(ll, i == llamadas.Count - 1, e);
        }
    }

    static string Describir(LlamadaRpc ll)
    {
        var sb = new StringBuilder();
        foreach (var p in ll.Parametros)
        {
            var v = p.Valor switch
            {
                null => "NULL",
                string s => "'" + (s.Length > 300 ? s[..300] + "…" : s) + "'",
                byte[] b => $"<{b.Length} bytes>",
                _ => Conversion.ATexto(p.Valor),
            };
            sb.Append($"\n      {(p.Nombre == "" ? "#" + p.Ordinal : p.Nombre)} {p.Tipo.Nombre}{(p.Salida ? " OUTPUT" : "")} = {v}");
        }
        return sb.ToString();
    }

    // SqlClient writes a transaction name's length in bytes (not characters) in TM requests.
    static string NombreTx(Lector l) => Encoding.Unicode.GetString(l.Bytes(l.U8()));

    void GestorTx(Lector l, Escritor e)
    {
        int peticion = l.U16();
        try
        {
            switch (peticion)
            {
                case 5:                                     // TM_BEGIN_XACT
                    // The isolation-level byte and the transaction name are read and discarded,
                    // whereas SQL Server applies the isolation level requested in TM_BEGIN_XACT.
                    l.U8(); if (!l.Fin) NombreTx(l);
                    Log("BEGIN TRANSACTION");
                    motor.IniciarTx(this, e);
                    break;
                case 7: case 8:                             // TM_COMMIT_XACT, TM_ROLLBACK_XACT
                    {
                        string nombre = l.Fin ? "" : NombreTx(l);
                        Log(peticion == 7 ? "COMMIT" : $"ROLLBACK {nombre}");
                        motor.TerminarTx(this, peticion == 7, nombre, e);
                        break;
                    }
                case 9:                                     // TM_SAVE_XACT
                    {
                        string nombre = NombreTx(l);
                        Log($"SAVE TRANSACTION {nombre}");
                        motor.PuntoTx(this, nombre);
                        break;
                    }
                default:
                    // Only begin, commit, rollback and save are served here. Requests such as
                    // promoting or propagating a distributed transaction end in error 50000,
                    // whereas SQL Server handles them.
                    throw new ErrorSql($"El sustituto de SQL Server no admite la petición de transacción {peticion}");
            }
            Fichas.Done(e, Fichas.DONE, Fichas.FINAL);
        }
        catch (ErrorSql ex)
        {
            Log($"   ERROR {ex.Numero}: {ex.Message}");
            Fichas.Error(e, ex.Numero, ex.Message);
            Fichas.Done(e, Fichas.DONE, Fichas.ERROR);
        }
    }
}
