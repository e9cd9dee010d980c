/*
 * Enums and plain data types carried by the request and result messages.
 */
using System;

namespace ValviNix.Messages
{
    public enum AccountSubscriptionType
    {
        BASIC,
        PREMIUM
    }

    public static class AccountSubscriptionTypeExt
    {
        /// <summary>
        /// True for the subscription types sold to every user: BASIC and PREMIUM.
        /// </summary>
        public static bool IsCommon(this AccountSubscriptionType _type)
        {
            // Both defined members match, so only a value cast from another int, such as
            // (AccountSubscriptionType)5, gives false.
            return _type == AccountSubscriptionType.BASIC || _type == AccountSubscriptionType.PREMIUM;
        }
    }

    public enum LoginResultType { OK }
    /// <summary>
    /// Its only member is NOTFOUND, with value 0, so a GetUserResult whose ResultCode was never set
    /// reads as NOTFOUND.
    /// </summary>
    public enum GetUserResultType { NOTFOUND }
    public enum SubmitSNResultType { OK, ERROR }
    public enum DucatsTransactionResultType { OK }
    public enum SubscriptionResultType { OK }
    public enum LogResultType { OK }
    public enum LogEventType { INFO, DEBUG, WARNING, ERROR, CRITICAL }

    public class Subscription
    {
        public AccountSubscriptionType Type { get; set; }
        public int Days { get; set; }
        public bool AutoRenewal { get; set; }
        public DateTime Expiry { get; set; }
        /// <summary>
        /// Sent as its own field beside Expiry; it is not derived from Expiry here.
        /// </summary>
        public int RestDays { get; set; }
    }

    public class CreditCard
    {
        public int ID { get; set; }
        public bool Validated { get; set; }
    }

    public class Address
    {
        public int ID { get; set; }
        public string EMail { get; set; }
    }

    public class UserData
    {
    }
}
