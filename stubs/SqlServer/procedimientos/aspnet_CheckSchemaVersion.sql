-- Sustituto de SQL Server: aspnet_CheckSchemaVersion (SqlMembershipProvider): estado 0 si la version de esquema de la funcion esta instalada, 1 si no.
SELECT CASE WHEN EXISTS (SELECT 1 FROM aspnet_SchemaVersions
                          WHERE Feature = LOWER(@Feature) AND CompatibleSchemaVersion = @CompatibleSchemaVersion)
            THEN 0 ELSE 1 END AS "@RETURN_VALUE";
