/*
 * Async store of CreditCard objects keyed by int ID, with a default card. It adds a validated flag
 * per card, and a way to get the default among validated cards.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviNix.Messages;

namespace ValviNix.Objects
{
    public interface IAsyncCreditCardRepository
    {
        Task<IEnumerable<CreditCard>> GetAllAsync();
        Task<CreditCard> GetAsync(int key);
        Task UpdateAsync(int key, CreditCard obj);
        Task<int> CreateAsync(CreditCard obj);
        Task DeleteAsync(int key);
        Task<CreditCard> PrepareNewAsync();
        Task SetDefaultAsync(int id);
        Task<CreditCard> GetDefaultAsync();
        /// <summary>
        /// Sets the Validated flag of card idCC to ok.
        /// </summary>
        Task SetValidateAsync(int idCC, bool ok);
        Task<CreditCard> GetDefaultValidatedAsync();
    }
}
