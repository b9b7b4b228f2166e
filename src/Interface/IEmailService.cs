/*
 * Contract for storing and querying emails, including the unsent subset and the subsets chosen by
 * tracking count. It also checks whether a Mailgun tracking id is already recorded for a given
 * email.
 */
using EmailServer.DATA.Entities;

using Microsoft.EntityFrameworkCore.ChangeTracking;


namespace EmailServer.DATA.Interface
{
    public interface IEmailService
    {
        Task<IEnumerable<Email>> GetEmailsAsync();
        Task<IEnumerable<Email>> GetEmailsSinEnviarAsync();
        Task<IEnumerable<Email>> GetEmailsEnviadosAsync();
        Task<IEnumerable<Email>> GetEmailsAcepDelivAsync();
        Task<Email> GetEmailAsync(int id);
        Task<Email> InsEmailAsync(Email objEmail);
        Task<bool> DelEmailAsync(int id);
        Task<bool> ExistAsync(int id);
        Task<bool> ExistIdMailgunTrackingAsync(int idEmail, string idMailgunTrack);
        Task<Email> UpdEmailAsync(Email objEmail);
    }
}
