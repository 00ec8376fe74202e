/*
 * Reads a JWT without checking its signature and reports whether its expiry is later than the
 * current UTC time; a malformed token throws.
 */
namespace GarsaLix
{
    using Microsoft.IdentityModel.Tokens;
    using System;
    using System.IdentityModel.Tokens.Jwt;
    public static class TokenSecurity
    {
        public static bool IsTokenValid(string authToken)
        {
            var jsonToken = new JwtSecurityTokenHandler().ReadJwtToken(authToken);
            return jsonToken.ValidTo > DateTime.UtcNow;
        }
    }
}
