/*
 * Wraps the static ValviNixClient calls behind IAuthClient, so code can depend on the interface.
 * Each method passes its request straight through and returns the same result or task.
 */
using System.Threading.Tasks;
using ValviNix.Messages;

namespace ValviNix
{
    /// <summary>
    /// IAuthClient doing its requests through ValviNixClient.
    /// </summary>
    public class ValviNixClientInst : IAuthClient
    {
        public T Execute<T>(IGenericRequest _req) where T : IGenericResult
        {
            return ValviNixClient.Execute<T>(_req);
        }

        public Task<T> ExecuteAsync<T>(IGenericRequest _req) where T : IGenericResult
        {
            return ValviNixClient.ExecuteAsync<T>(_req);
        }

        /// <summary>
        /// Passing the typed request keeps T inferred from the request type.
        /// </summary>
        public Task<T> ExecuteAsync<T>(IGenericRequest<T> _req) where T : IGenericResult
        {
            return ValviNixClient.ExecuteAsync<T>(_req);
        }
    }
}
