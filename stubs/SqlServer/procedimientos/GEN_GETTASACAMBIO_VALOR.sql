-- Stand-in for SQL Server and the company's database: GEN_GETTASACAMBIO_VALOR(@PAIS char(2), @FECHA datetime).
-- The rate in force for the country on that date: the latest one dated on or before @FECHA, as one row
-- CODPAI, FECHA, VALOR (TasasCambio reads column index 2); no row when there is none.
SELECT CODPAI, FECHA, VALOR
  FROM GEN_TASASCAMBIO
 WHERE TRIM(CODPAI) = TRIM(@PAIS)
   AND FECHA <= @FECHA
 ORDER BY FECHA DESC
 LIMIT 1;
