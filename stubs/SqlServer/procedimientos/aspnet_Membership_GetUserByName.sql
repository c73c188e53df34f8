-- Sustituto de SQL Server: aspnet_Membership_GetUserByName (SqlMembershipProvider.GetUser): datos de membresia del usuario, en el orden de columnas de aspnet_regsql.
UPDATE aspnet_Users SET LastActivityDate = @CurrentTimeUtc
 WHERE @UpdateLastActivity = 1
   AND LoweredUserName = LOWER(@UserName)
   AND ApplicationId = (SELECT ApplicationId FROM aspnet_Applications WHERE LoweredApplicationName = LOWER(@ApplicationName));
SELECT m.Email, m.PasswordQuestion, m.Comment, m.IsApproved, m.CreateDate, m.LastLoginDate, u.LastActivityDate,
       m.LastPasswordChangedDate, u.UserId, m.IsLockedOut, m.LastLockoutDate
  FROM aspnet_Applications a
  JOIN aspnet_Users u ON u.ApplicationId = a.ApplicationId
  JOIN aspnet_Membership m ON m.UserId = u.UserId
 WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND u.LoweredUserName = LOWER(@UserName)
 LIMIT 1;
