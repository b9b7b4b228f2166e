/*
 * Reads and writes Email rows through EF Core and selects subsets by send state: unsent mail that
 * has had fewer than three attempts, and sent mail grouped by how many tracking rows it has. The
 * read methods use AsNoTracking, so changes made to their results are saved only when the email is
 * passed back to UpdEmailAsync. Insert, update and delete each call SaveChangesAsync at once.
 */
using EmailServer.DATA.Entities;
using EmailServer.DATA.Interface;

using Microsoft.EntityFrameworkCore;

namespace EmailServer.DATA.Class
{
    public class EmailService : IEmailService
    {
        private DataContext db;

        public EmailService(DataContext dataContext)
        {
            db = dataContext;
        }
        async Task<bool> IEmailService.DelEmailAsync(int id)
        {
            // SingleAsync throws if no email has this Id, so the method never returns false.
            var email = await db.Emails
                                    .SingleAsync(s => s.Id == id);
            db.Emails.Remove(email);
            await db.SaveChangesAsync();
            return true;
        }
        async Task<bool> IEmailService.ExistAsync(int id)
        {
            return await db.Emails
                .AsNoTracking()
                .AnyAsync(s => s.Id == id);
        }
        async Task<Email> IEmailService.GetEmailAsync(int id)
        {
            return await db.Emails
                .AsNoTracking()
                .FirstAsync(s => s.Id == id);
        }
        async Task<IEnumerable<Email>> IEmailService.GetEmailsAsync()
        {
            return await db.Emails
                             .AsNoTracking()
                             .ToListAsync();
        }
        /// <summary>
        /// Selects mail with no Mailgun id and Envios below 3; for example, an email with Envios 2
        /// is retried but one with Envios 3 is left out. Empresa, attachments and tags are loaded
        /// because sending needs them.
        /// </summary>
        async Task<IEnumerable<Email>> IEmailService.GetEmailsSinEnviarAsync()
        {
            return await db.Emails
                .Include(s => s.Empresa)
                .Include(s => s.ListaAdjuntos)
                .Include(s => s.ListaTag)
                .Where(s => string.IsNullOrWhiteSpace(s.IdMailgun) && s.Envios < 3)
                .AsNoTracking()
                .ToListAsync();
        }
        /// <summary>
        /// Selects mail that has a Mailgun id and one or two tracking rows, so mail with zero rows
        /// or with three or more is left out.
        /// </summary>
        async Task<IEnumerable<Email>> IEmailService.GetEmailsEnviadosAsync()
        {
            return await db.Emails
                .Include(s => s.Empresa)
                .Include(s => s.ListaTracking)
                .Where(s =>
                          !string.IsNullOrWhiteSpace(s.IdMailgun)
                          &&
                          s.ListaTracking.Count() >= 1 && s.ListaTracking.Count() <= 2)
                .AsNoTracking()
                .ToListAsync();
        }
        /// <summary>
        /// Narrower than GetEmailsEnviadosAsync: it keeps only mail with exactly one tracking row.
        /// </summary>
        async Task<IEnumerable<Email>> IEmailService.GetEmailsAcepDelivAsync()
        {
            return await db.Emails
                .Include(s => s.Empresa)
                .Include(s => s.ListaTracking)
                .Where(s =>
                          !string.IsNullOrWhiteSpace(s.IdMailgun)
                          &&
                          s.ListaTracking.Count() == 1)
                .AsNoTracking()
                .ToListAsync();
        }
        async Task<Email> IEmailService.InsEmailAsync(Email objEmail)
        {
            var res = await db.Emails.AddAsync(objEmail);
            await db.SaveChangesAsync();
            // After the save, the returned entity carries the Id the database generated.
            return res.Entity;
        }
        Task<bool> IEmailService.ExistIdMailgunTrackingAsync(int idEmail, string idMailgunTrack)
        {
            return db.EmailTrackings
                .AnyAsync(s => s.IdEmail == idEmail && s.IdMailgun == idMailgunTrack);
        }
        async Task<Email> IEmailService.UpdEmailAsync(Email objEmail)
        {
            // Update attaches the email and the related entities reachable from it, and marks
            // those with a key set as modified, so all their columns are written.
            var res = db.Emails.Update(objEmail);
            await db.SaveChangesAsync();
            return res.Entity;
        }
    }
    public class EnvioEmailResponse
    {
        public EnvioEmailResponse()
        {

        }
        public string? id { get; set; }
        public string? message { get; set; }
    }
}
