-- Sustituto de SQL Server: GEN_GETTASACAMBIO_VALOR(@PAIS char(2), @FECHA datetime).
-- La tasa vigente del pais en esa fecha: la ultima con fecha igual o anterior a @FECHA, como una fila
-- CODPAI, FECHA, VALOR (TasasCambio lee la columna 2); ninguna fila si no hay.
SELECT CODPAI, FECHA, VALOR
  FROM GEN_TASASCAMBIO
 WHERE TRIM(CODPAI) = TRIM(@PAIS)
   AND FECHA <= @FECHA
 ORDER BY FECHA DESC
 LIMIT 1;
