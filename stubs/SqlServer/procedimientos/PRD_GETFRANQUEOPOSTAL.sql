-- Sustituto de SQL Server: procedimiento PRD_GETFRANQUEOPOSTAL (valor del franqueo del tramo mas bajo que cubre el peso).
SELECT VALUNI AS "@VALUNI" FROM PRD_FRANQUEOPOSTAL WHERE CODPAI = @CODPAI AND PESMAX >= @PESMAX ORDER BY PESMAX LIMIT 1;
