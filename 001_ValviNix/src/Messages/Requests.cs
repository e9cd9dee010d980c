/*
 * Request messages for IAuthClient, each carrying its fields as public properties. Most derive
 * from UserRequest and so also send User and Token. A request that implements IGenericRequest<T>
 * names its result type, so the ExecuteAsync overload taking it infers T; any other request needs
 * T given explicitly. ValviNixTicket.To<TReq> fills User and Token, but only for types with a
 * parameterless constructor, because of its new() constraint.
 */
using System;
using System.Runtime.Serialization;

namespace ValviNix.Messages
{
    /// <summary>
    /// Sends User and Password, not a token, since it does not derive from UserRequest.
    /// </summary>
    public class LoginRequest : IGenericRequest
    {
        public LoginRequest() { }
        public LoginRequest(string _strUser, string _strPassword) { User = _strUser; Password = _strPassword; }

        public string User { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// IgnoreDataMember leaves Debug out when the request is serialized.
        /// </summary>
        [IgnoreDataMember]
        public string Debug { get; set; }
    }

    /// <summary>
    /// Adds no fields; it differs from LoginRequest only by its type.
    /// </summary>
    public class AdminLoginRequest : LoginRequest { }

    /// <summary>
    /// The parameterless constructor lets ValviNixTicket.To&lt;GetUserRequest&gt;() build it, and
    /// the typed interface lets ExecuteAsync infer GetUserResult.
    /// </summary>
    public class GetUserRequest : UserRequest, IGenericRequest<GetUserResult>
    {
        public GetUserRequest() { }
        public GetUserRequest(string _strUser) : base(_strUser) { }
        public GetUserRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }
    }

    /// <summary>
    /// Its only constructor takes arguments, so ValviNixTicket.To cannot build it; callers must
    /// also state the result type.
    /// </summary>
    public class AdminGetUserRequest : UserRequest
    {
        public AdminGetUserRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }
    }

    public class SetUserRequest : UserRequest
    {
        /// <summary>
        /// User is read from _user before the base constructor runs, so a null _user throws
        /// NullReferenceException.
        /// </summary>
        public SetUserRequest(string _strToken, GetUserResult _user) : base(_user.User, _strToken) { }

        public string Lang { get; set; }
    }

    public class AdminFindUsersRequest : UserRequest
    {
        /// <summary>
        /// User is passed as null, so only Token and EMail carry values.
        /// </summary>
        public AdminFindUsersRequest(string _strEMail, string _strToken) : base(null, _strToken) { EMail = _strEMail; }

        public string EMail { get; set; }
    }

    public class AdminMultiGetUsersRequest : UserRequest
    {
        public AdminMultiGetUsersRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        /// <summary>
        /// Sent along with the User that the constructor sets.
        /// </summary>
        public string[] Users { get; set; }
    }

    /// <summary>
    /// Carries the same SN field as EnterLegacySnRequest; only the request type tells the two
    /// apart.
    /// </summary>
    public class EnterDucatsSNRequest : UserRequest
    {
        public EnterDucatsSNRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public string SN { get; set; }
    }

    public class EnterLegacySnRequest : UserRequest
    {
        public EnterLegacySnRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public string SN { get; set; }
    }

    public class AdminAddDucatsRequest : UserRequest
    {
        public AdminAddDucatsRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        /// <summary>
        /// An int with no range check here; any sign is passed on as given.
        /// </summary>
        public int Ducats { get; set; }
        public string Subject { get; set; }
    }

    public class AdminLogRequest : UserRequest
    {
        public AdminLogRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public LogEventType Type { get; set; }
        public string Message { get; set; }
    }

    public class AdminExtendSubscriptionRequest : UserRequest
    {
        public AdminExtendSubscriptionRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public AccountSubscriptionType Type { get; set; }
        public int Days { get; set; }
        public bool AutoRenewal { get; set; }
    }

    public class AdminSetSubscriptionRequest : UserRequest
    {
        public AdminSetSubscriptionRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        /// <summary>
        /// Expiry and Days are both sent; nothing here keeps them consistent with each other.
        /// </summary>
        public AccountSubscriptionType Type { get; set; }
        public DateTime Expiry { get; set; }
        public int Days { get; set; }
        public bool AutoRenewal { get; set; }
    }

    public class AdminEndSubscriptionRequest : UserRequest
    {
        public AdminEndSubscriptionRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public AccountSubscriptionType Type { get; set; }
    }

    public class AdminRemoveSubscriptionRequest : UserRequest
    {
        public AdminRemoveSubscriptionRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public AccountSubscriptionType Type { get; set; }
    }

    /// <summary>
    /// Every card request below names GetCreditCardsResult, so each one is answered with the card
    /// list and default card.
    /// </summary>
    public class GetCreditCardsRequest : UserRequest, IGenericRequest<GetCreditCardsResult> { }

    public class SetCreditCardRequest : UserRequest, IGenericRequest<GetCreditCardsResult>
    {
        public CreditCard CreditCard { get; set; }
    }

    public class DeleteCreditCardRequest : UserRequest, IGenericRequest<GetCreditCardsResult>
    {
        public int ID { get; set; }
    }

    public class SetDefaultCreditCardRequest : UserRequest, IGenericRequest<GetCreditCardsResult>
    {
        public int ID { get; set; }
    }

    /// <summary>
    /// Has only a constructor that takes arguments, yet still names its result type.
    /// </summary>
    public class AdminSetValidatedCardRequest : UserRequest, IGenericRequest<GetCreditCardsResult>
    {
        public AdminSetValidatedCardRequest(string _strUser, string _strToken) : base(_strUser, _strToken) { }

        public int ID { get; set; }
        public bool Validated { get; set; }
    }

    /// <summary>
    /// Mirrors the card requests; each address request is answered with a GetAddressesResult.
    /// </summary>
    public class GetAddressesRequest : UserRequest, IGenericRequest<GetAddressesResult> { }

    public class SetAddressRequest : UserRequest, IGenericRequest<GetAddressesResult>
    {
        public Address Address { get; set; }
    }

    public class DeleteAddressRequest : UserRequest, IGenericRequest<GetAddressesResult>
    {
        public int ID { get; set; }
    }

    public class SetDefaultAddressRequest : UserRequest, IGenericRequest<GetAddressesResult>
    {
        public int ID { get; set; }
    }
}
