-- Sustituto de SQL Server: procedimiento GEN_GETVALIDACIONPRELIQUIDAR: 1 si la ciudad de origen es del pais de origen y la ruta tiene
-- parametros para el producto y el tipo de envio con un peso maximo que cubre el peso; si no, 0.
SELECT CASE WHEN EXISTS (SELECT 1 FROM GEN_CIUDADES WHERE CODCIU = @CODCIUORI AND CODPAI = @CODPAIORI)
             AND EXISTS (SELECT 1 FROM PRD_PARAMETROSPRODUCTO WHERE CODPAIORI = @CODPAIORI AND CODPAIDES = @CODPAIDES
                         AND CODPRD = @CODPRD AND CODTIPENV = @CODTIPENV AND PESMAX >= @PESMAX)
       THEN 1 ELSE 0 END AS "@RESULT";
