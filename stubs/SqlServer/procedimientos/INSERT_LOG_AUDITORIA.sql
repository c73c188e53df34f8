-- Sustituto de SQL Server: procedimiento INSERT_LOG_AUDITORIA (registro de auditoria de LogAuditoria.registrar).
INSERT INTO SEG_LOGAUDITORIA (CODOPC, CODUSU, TIPOPE, DESCRIPCION, FECHA)
VALUES (@CODOPC, @CODUSU, @TIPOPE, @DESCRIPCION, strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime'));
