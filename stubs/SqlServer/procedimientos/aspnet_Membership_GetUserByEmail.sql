-- Sustituto de SQL Server: aspnet_Membership_GetUserByEmail (Usuario.GetUserByEmail): nombres de usuario de la aplicacion con ese correo.
SELECT u.UserName
  FROM aspnet_Applications a
  JOIN aspnet_Membership m ON m.ApplicationId = a.ApplicationId
  JOIN aspnet_Users u ON u.UserId = m.UserId
 WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND m.LoweredEmail = LOWER(@Email);
