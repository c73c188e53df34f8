-- Sustituto de SQL Server: procedimiento ENV_INSERTAROBSERVACIONGUIA (agrega una observacion a la guia y devuelve su codigo en @CODOBS).
INSERT INTO ENV_OBSERVACIONESGUIA (CODEST, CODOFI, CONGUI, OBS, FECREGOBS, CODUSU)
VALUES (@CODEST, @CODOFI, @CONGUI, @OBS, @FECREGOBS, @CODUSU);
SELECT last_insert_rowid() AS "@CODOBS";
