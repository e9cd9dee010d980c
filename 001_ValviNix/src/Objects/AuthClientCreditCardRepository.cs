using System.Linq;
using System.Threading.Tasks;
using ValviNix.Messages;

namespace ValviNix.Objects
{
    /// <summary>
    /// Repository for the credit cards of the authenticated user.
    /// </summary>
    public class AuthClientCreditCardRepository : IAsyncCreditCardRepository
    {
        /// <summary>
        /// ws Credential Client.
        /// </summary>
        private readonly IAuthClient authClient;
        /// <summary>
        /// Authentication Ticket.
        /// </summary>
        private readonly ValviNixTicket ticket;
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthClientCreditCardRepository"/> class.
        /// </summary>
        /// <param name="_authClient">Auth Client.</param>
        /// <param name="ticket">Authentication Ticket.</param>
        public AuthClientCreditCardRepository (IAuthClient _authClient, ValviNixTicket ticket)
        {
            authClient = _authClient;
            this.ticket = ticket;

        }

        /// <summary>
        /// Gets the ws client.
        /// </summary>
        /// <value>The ws client.</value>
        protected IAuthClient AuthClient
        {
            get
            {
                return authClient;
            }

        }
        /// <summary>
        /// Gets the ws authentication ticket.
        /// </summary>
        /// <value>The ws authentication ticket.</value>
        protected ValviNixTicket AuthTicket
        {
            get
            {
                return ticket;
            }

        }
        /// <summary>
        /// Gets the list of not expired credit cards asynchronously.
        /// </summary>
        /// <returns>List of credit cards.</returns>
        public async Task<System.Collections.Generic.IEnumerable<CreditCard>> GetAllAsync()
        {
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(AuthTicket.To<GetCreditCardsRequest>());
            // Only unexpired cards are returned, so an expired card never appears here, nor in
            // GetAsync.
            return response.NotExpiredCards;
        }
        /// <summary>
        /// Gets the credit card with the specified key asynchronously.
        /// </summary>
        /// <param name="key">Credit card Identification.</param>
        /// <returns>Credit card.</returns>
        public async Task<CreditCard> GetAsync(int key)
        {
            // The full card list is fetched and filtered on the client side because only the list
            // request is used here.
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(AuthTicket.To<GetCreditCardsRequest>());
            // SingleOrDefault returns null when no unexpired card has this ID, and throws if the
            // returned list holds the same ID twice.
            return response.NotExpiredCards.SingleOrDefault(x => x.ID == key);
        }
        /// <summary>
        /// Updating a credit card is not supported.
        /// </summary>
        /// <param name="key">Credit card Identification.</param>
        /// <param name="obj">Object.</param>
        public System.Threading.Tasks.Task UpdateAsync(int key, CreditCard obj)
        {
            // Cards cannot be edited in place; to change a card, delete it and create it again.
            throw new System.NotSupportedException();

        }
        /// <summary>
        /// Creates a credit card asynchronously.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <returns>The identification.</returns>
        public async Task<int> CreateAsync(CreditCard obj)
        {
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(AuthTicket.To<SetCreditCardRequest>(_object => _object.CreditCard = obj));
            // Assumes the service returns the newly added card last in CreditCards; -1 signals
            // that the returned list was empty.
            return response.CreditCards.LastOrDefault()?.ID ?? -1;

        }
        /// <summary>
        /// Deletes the credit card with the specified key asynchronously.
        /// </summary>
        /// <param name="key">Credit card Identification.</param>
        public async System.Threading.Tasks.Task DeleteAsync(int key)
        {
            // The result is not checked, so deleting an unknown ID does not raise an error here.
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(AuthTicket.To<DeleteCreditCardRequest>(_object => _object.ID = key));

        }
        /// <summary>
        /// Prepares a new credit card as an asynchronous operation.
        /// </summary>
        /// <returns>A Task.</returns>
        /// <remarks>This method must return a new instance of <see cref="CreditCard"/>
        /// since unsaved objects cannot be stored on server-side.</remarks>
        public Task<CreditCard> PrepareNewAsync()
        {
            // The card is only built locally; it reaches the server only through CreateAsync.
            return Task.FromResult(new CreditCard());
        }
        /// <summary>
        /// Sets the credit card with the specified key as default asynchronously.
        /// </summary>
        /// <param name="id">Credit card Identification.</param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task SetDefaultAsync(int id)
        {
            // The result is not checked, so the new default can only be confirmed by calling
            // GetDefaultAsync afterwards.
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(AuthTicket.To<SetDefaultCreditCardRequest>(_object => _object.ID = id));
        }
        /// <summary>
        /// Gets the default credit card asynchronously.
        /// </summary>
        /// <returns>The default credit card.</returns>
        public async Task<CreditCard> GetDefaultAsync()
        {
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(AuthTicket.To<GetCreditCardsRequest>());
            // Default is taken as the service returns it and is not checked against expiry, unlike
            // the lists returned by GetAllAsync and GetAsync.
            return response.Default;
        }
        /// <summary>
        /// Sets the validated state of a credit card asynchronously, using an admin token.
        /// </summary>
        /// <param name="idCC">Credit card Identification.</param>
        /// <param name="ok">Validated state.</param>
        /// <returns>A Task.</returns>
        public async Task SetValidateAsync(int idCC, bool ok)
        {
            // A fresh admin token is requested on every call, which costs an extra round trip
            // before the validation request.
            string atoken = await ValviNixClientSequences.CreateAdminTokenAsync(AuthClient);
            // The request carries both the user from the ticket and the admin token, so it targets
            // this user's card under admin rights.
            var request = new AdminSetValidatedCardRequest(AuthTicket.User, atoken) { ID = idCC, Validated = ok };
            GetCreditCardsResult response = await AuthClient.ExecuteAsync(request);
        }
        /// <summary>
        /// Gets the default credit card if it is validated.
        /// </summary>
        /// <returns>The validated default credit card, or null.</returns>
        public async Task<CreditCard> GetDefaultValidatedAsync()
        {
            CreditCard cc = await GetDefaultAsync();
            // Null is returned both when no default card exists and when the default card is not
            // validated, so callers cannot tell the two cases apart.
            if (cc != null && cc.Validated) return cc;
            return null;
        }


    }

}
