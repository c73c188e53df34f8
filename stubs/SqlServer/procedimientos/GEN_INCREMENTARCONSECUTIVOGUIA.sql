-- Sustituto de SQL Server: procedimiento GEN_INCREMENTARCONSECUTIVOGUIA: avanza los consecutivos de guia y de pedido de la oficina
-- y los devuelve con seis cifras; oficina desconocida: @CONGIA = '-1' ("Numeracion agotada").
UPDATE GEN_OFICINAS SET CONGIA = CONGIA + 1, CONPEDACT = CONPEDACT + 1 WHERE CODOFI = @CODOFI;
SELECT IFNULL((SELECT printf('%06d', CONGIA) FROM GEN_OFICINAS WHERE CODOFI = @CODOFI), '-1') AS "@CONGIA",
       IFNULL((SELECT printf('%06d', CONPEDACT) FROM GEN_OFICINAS WHERE CODOFI = @CODOFI), '') AS "@CONPEDACT";
