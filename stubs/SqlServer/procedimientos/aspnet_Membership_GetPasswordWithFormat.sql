-- Sustituto de SQL Server: aspnet_Membership_GetPasswordWithFormat (SqlMembershipProvider.ValidateUser): clave guardada, formato y sal del usuario no bloqueado.
SELECT m.Password, m.PasswordFormat, m.PasswordSalt, m.FailedPasswordAttemptCount, m.FailedPasswordAnswerAttemptCount,
       m.IsApproved, m.LastLoginDate, u.LastActivityDate
  FROM aspnet_Applications a
  JOIN aspnet_Users u ON u.ApplicationId = a.ApplicationId
  JOIN aspnet_Membership m ON m.UserId = u.UserId
 WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND u.LoweredUserName = LOWER(@UserName) AND m.IsLockedOut = 0
 LIMIT 1;
