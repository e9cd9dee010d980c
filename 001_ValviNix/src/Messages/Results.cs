/*
 * Result messages that IAuthClient returns. Each one is a GenericResult, with Result text and the
 * shared ResultType, plus its own fields. Most also add a ResultCode taken from an enum for that
 * operation, and it is kept apart from ResultType. The typed requests use GetUserResult,
 * GetCreditCardsResult and GetAddressesResult as their results.
 */
namespace ValviNix.Messages
{
    public class LoginResult : GenericResult
    {
        /// <summary>
        /// An unset ResultCode reads as the enum's first member, OK.
        /// </summary>
        public LoginResultType ResultCode { get; set; }
        public string Token { get; set; }
    }

    public class GetUserResult : GenericResult
    {
        public GetUserResultType ResultCode { get; set; }
        public string User { get; set; }
        public string EMail { get; set; }
        public int DaysAlive { get; set; }
        public Subscription[] Subscriptions { get; set; }
        /// <summary>
        /// Sent beside Subscriptions as a separate array; this type does not compute it from
        /// Subscriptions.
        /// </summary>
        public Subscription[] ValidSubscriptions { get; set; }
    }

    /// <summary>
    /// Has the same fields as GetUserResult, under its own type.
    /// </summary>
    public class AdminGetUserResult : GetUserResult { }

    public class SetUserResult : GenericResult { }

    /// <summary>
    /// Holds user names as plain strings, whereas AdminMultiGetUsersResult holds UserData objects.
    /// </summary>
    public class MultipleUsersResult : GenericResult
    {
        public string[] Users { get; set; }
    }

    public class AdminMultiGetUsersResult : GenericResult
    {
        public UserData[] Users { get; set; }
    }

    public class EnterDucatsSNResult : GenericResult
    {
        public SubmitSNResultType ResultCode { get; set; }
        public int ducats { get; set; }
    }

    public class EnterSNResult : GenericResult
    {
        public SubmitSNResultType ResultCode { get; set; }
        public int Days { get; set; }
        public bool Premium { get; set; }
    }

    public class DucatsTransactionResult : GenericResult
    {
        public DucatsTransactionResultType ResultCode { get; set; }
    }

    public class LogOpResult : GenericResult
    {
        public LogResultType ResultCode { get; set; }
    }

    public class AdminExtendSubscriptionResult : GenericResult
    {
        public SubscriptionResultType ResultCode { get; set; }
    }

    public class AdminSetSubscriptionResult : GenericResult
    {
        public SubscriptionResultType ResultCode { get; set; }
    }

    public class AdminEndSubscriptionResult : GenericResult
    {
        public SubscriptionResultType ResultCode { get; set; }
    }

    public class AdminRemoveSubscriptionResult : GenericResult
    {
        public SubscriptionResultType ResultCode { get; set; }
    }

    public class GetCreditCardsResult : GenericResult
    {
        public CreditCard[] CreditCards { get; set; }
        public CreditCard[] NotExpiredCards { get; set; }
        /// <summary>
        /// A single card object sent beside the arrays, not an index into them.
        /// </summary>
        public CreditCard Default { get; set; }
    }

    public class GetAddressesResult : GenericResult
    {
        public Address[] Addresses { get; set; }
        /// <summary>
        /// A single Address object, not an index into Addresses.
        /// </summary>
        public Address Default { get; set; }
    }
}
