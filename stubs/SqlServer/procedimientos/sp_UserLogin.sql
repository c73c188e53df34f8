-- Sustituto de SQL Server: sp_UserLogin (Usuario.AutenticacionValida): codigo del usuario de la aplicacion con ese login (la clave ya la valido la membresia); NULL si no existe.
SELECT (SELECT CAST(CODUSU AS TEXT) FROM SEG_USUARIOS WHERE LOWER(LOGUSU) = LOWER(@LOGUSU)) AS "@CODUSU";
