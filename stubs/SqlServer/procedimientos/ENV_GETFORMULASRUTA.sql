-- Sustituto de SQL Server: procedimiento ENV_GETFORMULASRUTA (formulas de liquidacion de la ruta: codigo, nombre, definicion, observaciones, nombre publico).
SELECT CODVALFOR, NOMVALFOR, DEFVALFOR, OBSVALFOR, NOMPUBBOX FROM ENV_FORMULASRUTA
WHERE CODPAIORI = @CODPAIORI AND CODPAIDES = @CODPAIDES ORDER BY CODVALFOR;
