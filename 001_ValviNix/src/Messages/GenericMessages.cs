using System.Runtime.Serialization;

namespace ValviNix.Messages
{
    /// <summary>
    /// A request; its public properties are sent as form fields.
    /// </summary>
    public interface IGenericRequest
    {
        string Debug { get; }
    }

    /// <summary>
    /// A request whose result type is TResult.
    /// </summary>
    public interface IGenericRequest<TResult> : IGenericRequest
    {
    }

    /// <summary>
    /// A request made for a user with a session token.
    /// </summary>
    public class UserRequest : IGenericRequest
    {
        public UserRequest() { }
        public UserRequest(string _strUser) { User = _strUser; }
        public UserRequest(string _strUser, string _strToken) { User = _strUser; Token = _strToken; }

        public string User { get; set; }
        public string Token { get; set; }

        [IgnoreDataMember]
        public string Debug { get; set; }
    }

    public interface IGenericResult
    {
        string Result { get; }
        ResultType ResultType { get; set; }
    }

    public class GenericResult : IGenericResult
    {
        public string Result { get; set; }
        public ResultType ResultType { get; set; }
    }

    public enum ResultType
    {
        NONE,
        LOGIN_FAILED_WRONG_SN
    }
}
