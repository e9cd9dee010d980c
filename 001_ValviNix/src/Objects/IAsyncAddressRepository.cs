/*
 * Async store of Address objects keyed by int ID. It also tracks one default address, and
 * CreateAsync returns the new key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValviNix.Messages;

namespace ValviNix.Objects
{
    public interface IAsyncAddressRepository
    {
        Task<IEnumerable<Address>> GetAllAsync();
        Task<Address> GetAsync(int key);
        Task UpdateAsync(int key, Address obj);
        Task<int> CreateAsync(Address obj);
        Task DeleteAsync(int key);
        /// <summary>
        /// Returns an Address to fill in; the store holds it only after CreateAsync.
        /// </summary>
        Task<Address> PrepareNewAsync();
        Task SetDefaultAsync(int id);
        Task<Address> GetDefaultAsync();
    }
}
