/*
 * Authenticates a company by RUT and password and, on success, issues an HMAC-SHA256 signed JWT
 * inside an EmpresaToken, together with the company's RUT, name and expiry time. The two existence
 * checks query the same Empresas set, one by Id and one by RUT. All three methods share the
 * DataContext given to the constructor. The signing key is read from configuration on each login.
 */
using EmailServer.DATA.Interface;

using Funciones;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace EmailServer.DATA.Class
{
    public class AuthService : IAuthService
    {
        private DataContext _db;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// 300 minutes, so a token issued at 09:00 local time expires at 14:00.
        /// </summary>
        private const double EXPIRY_DURATION_MINUTES = 300;

        public AuthService(DataContext context,
           IConfiguration configuration)
        {
            _db = context;
            _configuration = configuration;
        }
        async Task<bool> IAuthService.ExistAsync(int id)
        {
            return await _db.Empresas
                .AnyAsync(s => s.Id == id);
        }
        async Task<bool> IAuthService.ExistRutAsync(string rut)
        {
            return await _db.Empresas
                .AnyAsync(s => s.Rut == rut);
        }
        async Task<EmpresaToken?> IAuthService.ValidarUsuarioAsync(string username, string password)
        {
            var usuario = await _db.Empresas
                                    .SingleAsync(s => s.Rut == username);
            // The username is upper-cased before the check, and a null Clave is passed as 0.
            if (!LongEncrypt.Validar(username.ToUpper(), password, usuario.Clave.GetValueOrDefault()))
            {
                return null;
            }
            var userClaims = new[] {
                                    new Claim(ClaimTypes.Name, usuario.Id.ToString()),
                                    new Claim(ClaimTypes.NameIdentifier, Guid.NewGuid().ToString())
            };

            var skey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_configuration["JWT:key"]!));
            var signinCredentials = new SigningCredentials(skey, SecurityAlgorithms.HmacSha256Signature);
            // This is local time from DateTime.Now, and the same value goes into both the token
            // and Expiracion.
            var expiration = DateTime.Now.AddMinutes(EXPIRY_DURATION_MINUTES);
            var jwtSecurityToken = new JwtSecurityToken(

                claims: userClaims,
                expires: expiration,
                signingCredentials: signinCredentials
            );
            return new EmpresaToken
            {
                Expiracion = expiration,
                Token = new JwtSecurityTokenHandler().WriteToken(jwtSecurityToken),
                Rut = usuario.Rut,
                Nombre = usuario.Nombre,
            };
        }
    }
    public class EmpresaToken
    {
        public EmpresaToken()
        {

        }
        public string? Rut { get; set; }
        public string? Nombre { get; set; }
        public string? Token { get; set; }
        public DateTime Expiracion { get; set; }
    }
}
