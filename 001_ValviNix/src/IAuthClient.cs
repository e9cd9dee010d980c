using System.Threading.Tasks;
using ValviNix.Messages;

namespace ValviNix
{
    /// <summary>
    /// Account server client: executes requests and returns their results.
    /// </summary>
    public interface IAuthClient
    {
        T Execute<T>(IGenericRequest _req) where T : IGenericResult;
        Task<T> ExecuteAsync<T>(IGenericRequest _req) where T : IGenericResult;
        Task<T> ExecuteAsync<T>(IGenericRequest<T> _req) where T : IGenericResult;
    }
}
