/*
 * Address repository that builds each request from the stored ValviNixTicket and sends it through
 * IAuthClient. Reads fetch the whole address list and select from it locally, while writes send
 * set, delete or set-default requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviNix.Messages;

namespace ValviNix.Objects
{
    public class AuthClientAddressRepository : IAsyncAddressRepository
    {
        public AuthClientAddressRepository(IAuthClient authClient, ValviNixTicket ticket)
        {
            AuthClient = authClient;
            Ticket = ticket;
        }

        protected IAuthClient AuthClient { get; }

        protected ValviNixTicket Ticket { get; }

        public async Task<IEnumerable<Address>> GetAllAsync()
        {
            return (await AuthClient.ExecuteAsync(Ticket.To<GetAddressesRequest>())).Addresses;
        }

        public async Task<Address> GetAsync(int key)
        {
            // Yields null when no address has the key, and SingleOrDefault throws if two addresses
            // share it.
            return (await AuthClient.ExecuteAsync(Ticket.To<GetAddressesRequest>())).Addresses.SingleOrDefault(D => D.ID == key);
        }

        public async Task UpdateAsync(int key, Address obj)
        {
            // The key overwrites the address's own ID so the set request targets that entry.
            obj.ID = key;
            await AuthClient.ExecuteAsync(Ticket.To<SetAddressRequest>(D => D.Address = obj));
        }

        public async Task<int> CreateAsync(Address obj)
        {
            var addresses = await AuthClient.ExecuteAsync(Ticket.To<SetAddressRequest>(D => D.Address = obj));
            // The new ID is taken from the last address in the returned list, and an empty list
            // gives -1.
            var id = addresses.Addresses.LastOrDefault()?.ID;

            return id ?? -1;
        }

        public async Task DeleteAsync(int key)
        {
            await AuthClient.ExecuteAsync(Ticket.To<DeleteAddressRequest>(D => D.ID = key));
        }

        public async Task<Address> PrepareNewAsync()
        {
            var user = await AuthClient.ExecuteAsync(Ticket.To<GetUserRequest>());

            // Only the e-mail is prefilled from the current user's data.
            return new Address(){ EMail = user.EMail };
        }

        public async Task SetDefaultAsync(int id)
        {
            await AuthClient.ExecuteAsync(Ticket.To<SetDefaultAddressRequest>(D => D.ID = id));
        }

        public async Task<Address> GetDefaultAsync()
        {
            return (await AuthClient.ExecuteAsync(Ticket.To<GetAddressesRequest>())).Default;
        }
    }
}
