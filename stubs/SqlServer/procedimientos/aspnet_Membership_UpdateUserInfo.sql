-- Sustituto de SQL Server: aspnet_Membership_UpdateUserInfo (SqlMembershipProvider.ValidateUser): cuenta los intentos fallidos (bloquea al llegar al maximo) o los reinicia y anota el ingreso.
UPDATE aspnet_Membership
   SET FailedPasswordAttemptCount = CASE WHEN datetime(@CurrentTimeUtc) > datetime(FailedPasswordAttemptWindowStart, '+' || @PasswordAttemptWindow || ' minutes')
                                         THEN 1 ELSE FailedPasswordAttemptCount + 1 END,
       FailedPasswordAttemptWindowStart = @CurrentTimeUtc
 WHERE @IsPasswordCorrect = 0
   AND UserId = (SELECT u.UserId FROM aspnet_Users u JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId
                  WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND u.LoweredUserName = LOWER(@UserName));
UPDATE aspnet_Membership SET IsLockedOut = 1, LastLockoutDate = @CurrentTimeUtc
 WHERE @IsPasswordCorrect = 0 AND FailedPasswordAttemptCount >= @MaxInvalidPasswordAttempts
   AND UserId = (SELECT u.UserId FROM aspnet_Users u JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId
                  WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND u.LoweredUserName = LOWER(@UserName));
UPDATE aspnet_Membership
   SET FailedPasswordAttemptCount = 0, FailedPasswordAttemptWindowStart = '1754-01-01 00:00:00.000',
       LastLoginDate = CASE WHEN @UpdateLastLoginActivityDate = 1 THEN @LastLoginDate ELSE LastLoginDate END
 WHERE @IsPasswordCorrect = 1
   AND UserId = (SELECT u.UserId FROM aspnet_Users u JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId
                  WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND u.LoweredUserName = LOWER(@UserName));
UPDATE aspnet_Users SET LastActivityDate = @LastActivityDate
 WHERE @IsPasswordCorrect = 1 AND @UpdateLastLoginActivityDate = 1
   AND LoweredUserName = LOWER(@UserName)
   AND ApplicationId = (SELECT ApplicationId FROM aspnet_Applications WHERE LoweredApplicationName = LOWER(@ApplicationName));
SELECT CASE WHEN EXISTS (SELECT 1 FROM aspnet_Users u JOIN aspnet_Applications a ON a.ApplicationId = u.ApplicationId
                          WHERE a.LoweredApplicationName = LOWER(@ApplicationName) AND u.LoweredUserName = LOWER(@UserName))
            THEN 0 ELSE 1 END AS "@RETURN_VALUE";
