-- Sustituto de SQL Server: procedimiento GEN_GETPAISOPERACION (datos de operacion del pais en GEN_PAISES: consecutivo de factura,
-- facturacion por oficina y diferencia horaria que suma General.TraerHora).
SELECT CONFAC AS "@CONFAC", INDFACOFI AS "@INDFACOFI", HORADIFERENCIA AS "@HORADIFERENCIA"
FROM GEN_PAISES WHERE CODPAI = @CODPAI;
