using System.IdentityModel.Tokens.Jwt;
using System.Text;

using EmailServer.DATA.Class;
using EmailServer.DATA.Entities;
using EmailServer.DATA.Interface;

using Funciones;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

using Xunit;

namespace EmailServer.DATA.Tests
{
    public class DatabaseFixture
    {
        public const string Key = "tests-jwt-key-of-at-least-32-bytes!!";
        public IConfiguration Configuration { get; } = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["ConnectionStrings:MyWebApiConection"] = "Host=127.0.0.1;Port=5433;Database=emailserver_tests;Username=postgres",
                ["JWT:key"] = Key,
            })
            .Build();

        public DatabaseFixture()
        {
            using var db = NewContext();
            db.Database.EnsureDeleted();
            db.Database.EnsureCreated();
        }

        public DataContext NewContext() => new DataContext(new DbContextOptions<DataContext>(), Configuration);
    }

    public class DataTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;
        private readonly DataContext _db;
        private readonly IEmailService _emails;

        public DataTests(DatabaseFixture fixture)
        {
            _fixture = fixture;
            _db = fixture.NewContext();
            _emails = new EmailService(_db);
        }

        private Task<Email> Queue(string? idMailgun = null, int envios = 0, int trackings = 0)
        {
            var email = new Email { IdEmpresa = 1, IdMailgun = idMailgun, Envios = envios };
            for (var i = 0; i < trackings; i++)
                email.ListaTracking.Add(new EmailTracking { IdEstado = EmailTrackingEstado.Aceptado.Value });
            return _emails.InsEmailAsync(email);
        }

        [Fact]
        public async Task LogsInWithTheRightPasswordOnly()
        {
            var empresa = await _db.Empresas.SingleAsync(s => s.Id == 1);
            empresa.Clave = LongEncrypt.Encriptar("11111111-1", "secreta");
            await _db.SaveChangesAsync();
            IAuthService auth = new AuthService(_fixture.NewContext(), _fixture.Configuration);

            var token = await auth.ValidarUsuarioAsync("11111111-1", "secreta");

            Assert.NotNull(token);
            Assert.Equal("PROVEEDOR UNO SPA", token.Nombre);
            Assert.InRange(token.Expiracion, DateTime.Now.AddMinutes(299), DateTime.Now.AddMinutes(301));
            var principal = new JwtSecurityTokenHandler().ValidateToken(token.Token, new TokenValidationParameters
            {
                ValidateIssuer = false,
                ValidateAudience = false,
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(DatabaseFixture.Key)),
            }, out _);
            Assert.Equal("1", principal.Identity!.Name);
            Assert.Null(await auth.ValidarUsuarioAsync("11111111-1", "otra"));
        }

        [Fact]
        public async Task TellsWhetherACompanyExists()
        {
            IAuthService auth = new AuthService(_db, _fixture.Configuration);

            Assert.True(await auth.ExistAsync(2));
            Assert.False(await auth.ExistAsync(99));
            Assert.True(await auth.ExistRutAsync("22222222-2"));
            Assert.False(await auth.ExistRutAsync("33333333-3"));
        }

        [Fact]
        public async Task QueuesAndReadsAnEmail()
        {
            var id = (await Queue()).Id;

            Assert.True(await _emails.ExistAsync(id));
            Assert.Equal(1, (await _emails.GetEmailAsync(id)).IdEmpresa);
            Assert.Contains(await _emails.GetEmailsAsync(), s => s.Id == id);
        }

        [Fact]
        public async Task ListsOnlyPendingEmailsWithTheirChildren()
        {
            var email = new Email { IdEmpresa = 2 };
            email.ListaAdjuntos.Add(new EmailAdjunto { NombreAdjunto = "factura.pdf", Adjunto = new byte[] { 1, 2 } });
            email.ListaTag.Add(new EmailTag { Tag = "dte" });
            var pendiente = (await _emails.InsEmailAsync(email)).Id;
            var enviado = (await Queue(idMailgun: "<id@mailgun>")).Id;
            var agotado = (await Queue(envios: 3)).Id;

            var lista = await _emails.GetEmailsSinEnviarAsync();

            var leido = Assert.Single(lista, s => s.Id == pendiente);
            Assert.Equal("Cliente Dos", leido.Empresa!.Nombre);
            Assert.Equal("factura.pdf", Assert.Single(leido.ListaAdjuntos).NombreAdjunto);
            Assert.Equal("dte", Assert.Single(leido.ListaTag).Tag);
            Assert.DoesNotContain(lista, s => s.Id == enviado || s.Id == agotado);
        }

        [Fact]
        public async Task MarksAnEmailSentAndTracksIt()
        {
            var id = (await Queue()).Id;
            var otro = (await Queue()).Id;
            IEmailService sender = new EmailService(_fixture.NewContext());
            var email = (await sender.GetEmailsSinEnviarAsync()).Single(s => s.Id == id);

            email.IdMailgun = "<sent@mailgun>";
            email.Envios++;
            email.ListaTracking.Add(new EmailTracking { IdEstado = EmailTrackingEstado.EnviadoMailgun.Value, IdMailgun = "track-1" });
            await sender.UpdEmailAsync(email);

            var leido = await _fixture.NewContext().Emails.SingleAsync(s => s.Id == id);
            Assert.Equal(("<sent@mailgun>", 1), (leido.IdMailgun, leido.Envios));
            Assert.True(await _emails.ExistIdMailgunTrackingAsync(id, "track-1"));
            Assert.False(await _emails.ExistIdMailgunTrackingAsync(otro, "track-1"));
        }

        [Fact]
        public async Task PicksSentAndAcceptedByTrackingRows()
        {
            var uno = (await Queue("<1@mailgun>", 1, 1)).Id;
            var dos = (await Queue("<2@mailgun>", 1, 2)).Id;
            var tres = (await Queue("<3@mailgun>", 1, 3)).Id;
            var sinId = (await Queue(trackings: 1)).Id;

            var enviados = (await _emails.GetEmailsEnviadosAsync()).Select(s => s.Id).Order().ToList();
            var aceptados = (await _emails.GetEmailsAcepDelivAsync()).Select(s => s.Id).Order().ToList();

            Assert.Equal(new[] { uno, dos }, enviados.Intersect(new[] { uno, dos, tres, sinId }));
            Assert.Equal(new[] { uno }, aceptados.Intersect(new[] { uno, dos, tres, sinId }));
        }

        [Fact]
        public async Task DeletesAnEmail()
        {
            var id = (await Queue()).Id;

            Assert.True(await _emails.DelEmailAsync(id));
            Assert.False(await _emails.ExistAsync(id));
        }

        [Fact]
        public void SortsAndPagesAQuery()
        {
            var primera = _db.Empresas.OrderBy("Rut", false).GetPage(1, 1);
            Assert.Equal((2, 2), (primera.PageCount, primera.RowCount));
            Assert.Equal("22222222-2", Assert.Single(primera.Results).Rut);

            var pasada = _db.Empresas.OrderBy("Rut").GetPage(9, 0);
            Assert.Equal((2, 1), (pasada.CurrentPage, pasada.PageSize));
            Assert.Equal("22222222-2", Assert.Single(pasada.Results).Rut);

            var vacia = _db.Empresas.Where(s => s.Id < 0).GetPage(1, 10);
            Assert.Equal((1, 1), (vacia.CurrentPage, vacia.PageCount));
            Assert.Empty(vacia.Results);
        }
    }
}
