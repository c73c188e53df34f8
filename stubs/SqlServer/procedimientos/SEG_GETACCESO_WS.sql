-- Stand-in for SQL Server and the company's database: SEG_GETACCESO_WS(@USUARIO, @PSW).
-- One row, one integer column: 1 when the pair is a web-service user, else 0
-- (WSSecurity.ConsultarUsuarioWS checks ExecuteScalar().ToString() == "1").
SELECT CASE WHEN EXISTS (SELECT 1 FROM SEG_USUARIOS_WS WHERE USUARIO = @USUARIO AND PSW = @PSW)
            THEN 1 ELSE 0 END AS ACCESO;
