-- Sustituto de SQL Server: ENV_VALIDARCODIGOSEGURIDAD (Guia.Adicionar): @MSG 0005 si el cliente no es del usuario, 0004 si el codigo no es de ese cliente y usuario o ya se uso, 0000 si sirve.
SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM SEG_USUARIOS WHERE CODUSU = @CODUSU AND CODCLI = @CODCLI) THEN '0005'
            WHEN NOT EXISTS (SELECT 1 FROM ENV_CODIGOSEGURIDAD
                              WHERE CODSEG = @CODSEG AND CODCLI = @CODCLI AND CODUSU = @CODUSU AND INDUTILIZADO = 0) THEN '0004'
            ELSE '0000' END AS "@MSG";
