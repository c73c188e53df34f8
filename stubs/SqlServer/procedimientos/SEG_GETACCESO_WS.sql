-- Sustituto de SQL Server: SEG_GETACCESO_WS(@USUARIO, @PSW).
-- Una fila con una columna entera: 1 si el par es un usuario de los servicios web, si no 0
-- (WSSecurity.ConsultarUsuarioWS compara ExecuteScalar().ToString() con "1").
SELECT CASE WHEN EXISTS (SELECT 1 FROM SEG_USUARIOS_WS WHERE USUARIO = @USUARIO AND PSW = @PSW)
            THEN 1 ELSE 0 END AS ACCESO;
