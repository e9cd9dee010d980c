/*
 * Extension methods on IAuthClient that turn single request/response exchanges with an
 * authentication server into larger account steps: admin login, serial entry, ducats, server-side
 * logging, adding, setting, ending and removing subscriptions, Basic to Premium conversion, user
 * and email lookups, login checks and credit-card validation. Most methods build a request that
 * carries the target user and a token, await ExecuteAsync, and reduce the typed result to a bool
 * by comparing its ResultCode with OK. ExtendDucatsSerial, ExtendMembershipSerial and
 * SetCreditCardValidatedAsync get their own admin token through CreateAdminTokenAsync, while the
 * other admin methods expect the caller to pass one in. The class keeps no mutable state: log
 * texts and the admin login values come from StringTable by index, and the constants bound the day
 * arithmetic used when converting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviNix.Messages;
using ValviNix.Extern;



namespace ValviNix
{
    /// <summary>
    /// ValviNixClient class client sequences. 
    /// </summary>
    public static class ValviNixClientSequences
    {
        //
        // * ValviNixClient Data Block.
        //

#region ValviNixClient Data


        public static string AdminUser
        {
            // The value comes from StringTable.Get(1) on every read; no credential text is kept
            // in this class.
            get {   return StringTable.Get(1); }
        }

        /// <summary>
        /// Read from StringTable on each access, like AdminUser, and sent together with it in both
        /// admin login methods.
        /// </summary>
        public static string AdminPassword
        {
            get {   return StringTable.Get(12); }
        }


#endregion


        //
        // * ValviNixClient Sequence Extensions
        //


#region ValviNixClient Sequence Extensions


        /// <summary>
        /// Admin login as admin and creates admin token.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <returns>returns admin token.</returns>
        public static string CreateAdminToken(this IAuthClient authClient)
        {
            // Synchronous call that blocks the calling thread until the server answers; the async
            // twin below sends the same request.
            var resLogin = authClient.Execute<LoginResult>(new AdminLoginRequest 
            { 
                User = ValviNixClientSequences.AdminUser, Password = ValviNixClientSequences.AdminPassword 
            });

            // Any result code other than OK yields null rather than an exception, so a caller may
            // receive a null token.
            return (resLogin.ResultCode == LoginResultType.OK) ? resLogin.Token  : null; 
        }

        /// <summary>
        /// Admin login as admin and creates admin token.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <returns>returns admin token.</returns>
        public static async Task<string> CreateAdminTokenAsync(this IAuthClient authClient)
        {
            // Awaited version of CreateAdminToken with the same request and the same
            // null-on-failure rule.
            var resLogin = await authClient.ExecuteAsync<LoginResult>(new AdminLoginRequest
            {
                User = ValviNixClientSequences.AdminUser,
                Password = ValviNixClientSequences.AdminPassword
            });

            // Returns null for every non-OK login result, as the synchronous version does.
            return (resLogin.ResultCode == LoginResultType.OK) ? resLogin.Token : null;
        }


        /// <summary>
        /// Enters a ducats serial number for the user.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <param name="strUser">User.</param>
        /// <param name="strToken">The user's session token.</param>
        /// <param name="strSN">SN to enter.</param>
        /// <returns>0 if failed, the number of added ducats if succeeded.</returns>
        public static async Task<int> ExtendDucatsSerial(this IAuthClient authClient, string strUser, string strToken, string strSN)
        {
            // The serial is submitted under the user's own token, not an admin token.
            EnterDucatsSNResult resEnterDucatsSN = await authClient.ExecuteAsync<EnterDucatsSNResult> (new EnterDucatsSNRequest(strUser, strToken)
            {
                SN = strSN
            });

            // The admin token is requested after the serial entry whatever its outcome, because
            // both branches below write a server log entry that needs it.
            string strAdminTkn = await authClient.CreateAdminTokenAsync();

            // Only an OK result counts as success; every other SubmitSNResultType value takes the
            // error branch.
            if (resEnterDucatsSN.ResultCode == SubmitSNResultType.OK)
            {
                // log..
                await authClient.InfoAsync(strAdminTkn, strUser, string.Format(StringTable.Get(578), resEnterDucatsSN.ducats, strSN));
                // Returns the ducats count the server reported for this serial, after the info log
                // entry has been sent.
                return resEnterDucatsSN.ducats;
            }
            else
            {
                // The failure is logged with the serial text only, and the method then reports 0
                // to the caller.
                await authClient.ErrorAsync(strAdminTkn, strUser, string.Format(StringTable.Get(615), strSN));
                return 0;
            }
        }



        /// <summary>
        /// Uses a caller-supplied admin token; the amount and subject go to the server as given,
        /// with no range check here. Returns true only for DucatsTransactionResultType.OK.
        /// </summary>
        public static async Task<bool> AddDucats(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            int _ducats, string _subject)
        {
            var resAddDucats = await authClient.ExecuteAsync<DucatsTransactionResult> (
                new AdminAddDucatsRequest(_strUser, _strAdminToken)
                {
                    Ducats = _ducats,
                    Subject = _subject
                }
                );

            return resAddDucats.ResultCode == DucatsTransactionResultType.OK;
        }


        #region Log


        /// <summary>
        /// Each level wrapper passes the task from LogAsync straight back without awaiting it,
        /// differing only in the fixed LogEventType.
        /// </summary>
        public static Task<bool> InfoAsync(this IAuthClient authClient, string _strAdminToken, string _strUser, string _strMsg)
        {
            return LogAsync(authClient, _strAdminToken, _strUser, _strMsg, LogEventType.INFO);
        }

        /// <summary>
        /// Same forwarding as InfoAsync, with LogEventType.DEBUG.
        /// </summary>
        public static Task<bool> DebugAsync(this IAuthClient authClient, string _strAdminToken, string _strUser, string _strMsg)
        {
            return LogAsync(authClient, _strAdminToken, _strUser, _strMsg, LogEventType.DEBUG);
        }

        /// <summary>
        /// Same forwarding as InfoAsync, with LogEventType.WARNING.
        /// </summary>
        public static Task<bool> WarningAsync(this IAuthClient authClient, string _strAdminToken, string _strUser, string _strMsg)
        {
            return LogAsync(authClient, _strAdminToken, _strUser, _strMsg, LogEventType.WARNING);
        }

        /// <summary>
        /// Same forwarding as InfoAsync, with LogEventType.ERROR; ExtendDucatsSerial and
        /// ExtendMembershipSerial use it for failed serials.
        /// </summary>
        public static Task<bool> ErrorAsync(this IAuthClient authClient, string _strAdminToken, string _strUser, string _strMsg)
        {
            return LogAsync(authClient, _strAdminToken, _strUser, _strMsg, LogEventType.ERROR);
        }


        /// <summary>
        /// Same forwarding as InfoAsync, with LogEventType.CRITICAL.
        /// </summary>
        public static Task<bool> CriticalAsync(this IAuthClient authClient, string _strAdminToken, string _strUser, string _strMsg)
        { return LogAsync(authClient, _strAdminToken, _strUser, _strMsg, LogEventType.CRITICAL); }


        /// <summary>
        /// Sends one AdminLogRequest naming the user and the level; true only when the server
        /// answers LogResultType.OK. The callers in this class discard that result.
        /// </summary>
        public static async Task<bool> LogAsync(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                        string _strMsg, LogEventType _eventType)
        {
            var resLogResult = await authClient.ExecuteAsync<LogOpResult>(new AdminLogRequest(_strUser, _strAdminToken)
            {
                Type = _eventType,
                Message = _strMsg
            });

            return resLogResult.ResultCode == LogResultType.OK;
        }



        #endregion//Log


        #region AddSubscription


        /// <summary>
        /// Unpacks Type, Days and AutoRenewal from the Subscription; its Expiry is not sent, since
        /// the extend request carries no date.
        /// </summary>
        public static async Task<bool> AddSubscription(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            Subscription _sub)
        {
            bool rv = await authClient.AddSubscription(_strAdminToken, _strUser, _sub.Type, _sub.Days, _sub.AutoRenewal);
            return rv;
        }


        /// <summary>
        /// Adds a subscription regardless of the existing value; extends an existing subscription.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <param name="_strAdminToken">Admin token.</param>
        /// <param name="_strUser">User.</param>
        /// <param name="type">Subscription type.</param>
        /// <param name="days">Days to add.</param>
        /// <param name="autoRenewal">Auto renewal.</param>
        /// <returns></returns>
        public static async Task<bool> AddSubscription(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            AccountSubscriptionType type, int days, bool autoRenewal)
        {
            // An extend request adds Days on top of whatever the user already has, unlike the set
            // request, which carries an explicit expiry.
            var resAddSubscription = await authClient.ExecuteAsync<AdminExtendSubscriptionResult>
                                (
                                    new AdminExtendSubscriptionRequest(_strUser, _strAdminToken)
                                    {
                                        Type = type,
                                        AutoRenewal = autoRenewal,
                                        Days = days
                                    }
                                );

            // True only when the server answers SubscriptionResultType.OK.
            return resAddSubscription.ResultCode == SubscriptionResultType.OK;
        }



        #endregion//AddSubscription


        #region SetSubscription


        /// <summary>
        /// Sets a subscription regardless of the time magnitude; overrides an existing subscription.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <param name="_strAdminToken">Admin token.</param>
        /// <param name="_strUser">User.</param>
        /// <param name="_sub">Subscription to set.</param>
        /// <returns></returns>
        public static async Task<bool> SetSubscription(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            Subscription _sub)
        {
            // Unlike the add overload, this one also forwards Expiry, so the server receives the
            // full subscription shape.
            var resBool = await authClient.SetSubscription(_strAdminToken, _strUser, _sub.Type, _sub.Expiry, _sub.Days,
                _sub.AutoRenewal);
            return resBool;
        }

        /// <summary>
        /// Private overload that takes an explicit expiry; CompleteExtentionAsync and ConvertAsync
        /// call it to pin the end date instead of adding days.
        /// </summary>
        private static async Task<bool> SetSubscription(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            AccountSubscriptionType type, DateTime Expiry, int days, bool autoRenewal)
        {
            // The request carries Expiry, Days and AutoRenewal together, so the caller decides
            // both the end date and the day count.
            var resSetSubscription = await authClient.ExecuteAsync<AdminSetSubscriptionResult>
                                (
                                    new AdminSetSubscriptionRequest(_strUser, _strAdminToken)
                                    {
                                        Type = type,
                                        Expiry = Expiry,
                                        Days = days,
                                        AutoRenewal = autoRenewal
                                    }
                                );
            // True only for SubscriptionResultType.OK.
            return resSetSubscription.ResultCode == SubscriptionResultType.OK;
        }


#endregion//SetSubscription


#region Remove/End


        /// <summary>
        /// Ends the subscription.
        /// </summary>
        /// <param name="_strAdminToken">Admin token.</param>
        /// <param name="_strUser">User to end subscription for.</param>
        /// <param name="type">Subscription type.</param>
        /// <returns>true if succeeded.</returns>
        public static async Task<bool> EndSubscription(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            AccountSubscriptionType type)
        {
            // End and Remove differ here only in the request type sent; what the server does with
            // each is not decided in this class.
            var resEndSubscription = await authClient.ExecuteAsync<AdminEndSubscriptionResult>(new AdminEndSubscriptionRequest(_strUser, _strAdminToken)
            {
                Type = type
            });

            // True only for SubscriptionResultType.OK.
            return resEndSubscription.ResultCode == SubscriptionResultType.OK;
        }

        /// <summary>
        /// Removes the subscription.
        /// </summary>
        /// <param name="_strAdminToken">Admin token.</param>
        /// <param name="_strUser">User to remove subscription from.</param>
        /// <param name="type">Subscription type.</param>
        /// <returns>true if succeeded.</returns>
        public static async Task<bool> RemoveSubscription(this IAuthClient authClient, string _strAdminToken, string _strUser,
                                            AccountSubscriptionType type)
        {
            // Sends a removal for one subscription type of the user under the caller's admin
            // token.
            var resSub = await authClient.ExecuteAsync<AdminRemoveSubscriptionResult>
            (
                new AdminRemoveSubscriptionRequest(_strUser, _strAdminToken)
                {
                    Type = type
                }
            );

            // True only for SubscriptionResultType.OK; ConvertAsync and CompleteExtentionAsync
            // ignore this result.
            return resSub.ResultCode == SubscriptionResultType.OK;
        }

#endregion//Remove/End


        #region CompleteExtention


        /// <summary>
        /// Makes an addition to a current subscription, if so
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <param name="_strAdminToken">Admin token.</param>
        /// <param name="_strUser">User.</param>
        /// <param name="_type">Subscription type.</param>
        /// <param name="_days">Days.</param>
        /// <param name="_autoRenew">Auto renewal.</param>
        /// <param name="forceextention">Force extention.</param>
        /// <returns></returns>
        public static async Task<bool> CompleteExtentionAsync(this IAuthClient authClient, string _strAdminToken, string _strUser,
            AccountSubscriptionType _type, int _days, bool _autoRenew, bool forceextention = false)
        {


            // The intent is logged first, before the type check, so even a rejected type leaves an
            // info entry on the server.
            await authClient.InfoAsync(_strAdminToken, _strUser, string.Format(
                StringTable.Get(656), _type, _days, _autoRenew));

            // Types that are not common end the method here with false, and no subscription change
            // is made.
            if (!_type.IsCommon())
                return false;


            // Reads the user with an admin request, so this works for any user the admin token can
            // see.
            var user = await authClient.ExecuteAsync<GetUserResult>(new AdminGetUserRequest(_strUser, _strAdminToken));

            // Keeps only common-type subscriptions whose expiry lies after today's midnight;
            // expired ones play no part below.
            var arrSub = user.Subscriptions
                .Where(d => d.Type.IsCommon() && d.Expiry > DateTime.Today)
                .ToArray();

            // sub is the active common subscription of a type other than _type, and premiumSub is
            // the one of _type itself, even when _type is BASIC. SingleOrDefault throws if two or
            // more entries match either filter.
            var sub = arrSub.SingleOrDefault(d => d.Type != _type);
            var premiumSub = arrSub.SingleOrDefault(d => d.Type == _type);

            if (sub != null)
            {
                // BASIC is requested while another common type is still active.
                if (_type == AccountSubscriptionType.BASIC)
                {
                    // Goes ahead when the caller asks for auto-renew or the other subscription
                    // does not auto-renew; otherwise only the final add or set step runs.
                    if (_autoRenew || !sub.AutoRenewal)
                    {
                        // The filter at 327 already guarantees sub.Expiry is after today, so the
                        // test reduces to having no BASIC yet or a BASIC ending earlier. Example:
                        // the other type ends in 30 days and BASIC in 10, so BASIC is reset to end
                        // with the other.
                        if (sub.Expiry > DateTime.Today && (premiumSub == null || premiumSub.Expiry < sub.Expiry))
                        {
                            // Keeps the existing BASIC auto-renew flag and day count, or false and
                            // 0 when there is no BASIC.
                            Boolean _autoRenewal = premiumSub?.AutoRenewal ?? false;
                            Int32 premiumDays = premiumSub?.Days ?? 0;
                            Subscription sPremiumSub = new Subscription() { AutoRenewal = _autoRenewal, Days = premiumDays,
                                Type = AccountSubscriptionType.BASIC };
                            sPremiumSub.Expiry = sub.Expiry;
                            // premiumSub is replaced so that the final step at 397 sees the new
                            // expiry and takes the set path.
                            premiumSub = sPremiumSub;

                            // The BASIC subscription is written with the other subscription's
                            // expiry.
                            await authClient.SetSubscription(_strAdminToken, _strUser, premiumSub);
                        }

                        // PREMIUM is ended by name, not by sub.Type, when the other subscription
                        // auto-renews.
                        if (sub.AutoRenewal)
                            await authClient.EndSubscription(_strAdminToken, _strUser, AccountSubscriptionType.PREMIUM);
                    }
                }
                else if (_type == AccountSubscriptionType.PREMIUM)
                {
                    // The difference is sent before sub.RestDays is raised to premiumSub.RestDays.
                    if (premiumSub != null && (sub.RestDays < premiumSub.RestDays))
                    {
                        // Tops up BASIC by the gap in remaining days. Example: sub.RestDays 20 and
                        // premiumSub.RestDays 50 add 30 days of BASIC.
                        await authClient.AddSubscription(_strAdminToken, _strUser, AccountSubscriptionType.BASIC,
                                premiumSub.RestDays - sub.RestDays, false);
                        // Only the local object changes; it raises the day count used by the
                        // conversion just below and is not sent to the server.
                        sub.RestDays = premiumSub.RestDays;
                    }

                    // With auto-renew, the other subscription's remaining days are converted into
                    // PREMIUM and BASIC is removed; without it, BASIC is extended instead.
                    if (_autoRenew)
                    {
                        if (sub.RestDays > 0)
                        {
                            // Starts from the remaining days, possibly raised at 363.
                            int cntDays = sub.RestDays;

                            // Young accounts lose days before conversion. Example: RestDays 120
                            // and DaysAlive 30 give 120 - (91 - 30 - 1) = 60, which converts to
                            // 40. The result can go negative.
                            if (user.DaysAlive < MIN_DAYS_TO_CONVERT)
                                cntDays -= (MIN_DAYS_TO_CONVERT - user.DaysAlive - 1);

                            // A negative or very small count gives zero or fewer converted days,
                            // which skips the add below.
                            int cntConvertedDays = GetConvertedDays(cntDays);

                            if (cntConvertedDays > 0)
                            {
                                // The converted days are added to PREMIUM without auto-renew; the
                                // caller's auto-renew is applied in the final step.
                                await authClient.AddSubscription(_strAdminToken, _strUser, AccountSubscriptionType.PREMIUM,
                                            cntConvertedDays, false);

                                // The log shows the remaining days before conversion and the
                                // converted count.
                                await authClient.InfoAsync(_strAdminToken, _strUser, string.Format(StringTable.Get(717),
                                    sub.RestDays, cntConvertedDays));
                            }

                            // BASIC is removed whenever remaining days were positive, even when no
                            // days were converted at 377.
                            await authClient.RemoveSubscription(_strAdminToken, _strUser, AccountSubscriptionType.BASIC);
                        }
                    }
                    else
                    {
                        // Without auto-renew, BASIC is extended by the full requested days, and
                        // the final step below extends PREMIUM as well.
                        await authClient.AddSubscription(_strAdminToken, _strUser, 
                            AccountSubscriptionType.BASIC, _days, false);
                    }
                }
            }

            // The returned bool reflects only this last call; results of earlier add, set, end and
            // remove calls are not checked. With auto-renew, an existing or rebuilt subscription
            // of _type and no force flag, its expiry is kept and the days and flag are replaced;
            // otherwise _days are added.
            if (_autoRenew && premiumSub != null && !forceextention)
            {
                return await authClient.SetSubscription(_strAdminToken, _strUser, _type, premiumSub.Expiry, _days, _autoRenew);
            }
            else
                return await authClient.AddSubscription(_strAdminToken, _strUser, _type, _days, _autoRenew);
      
        }



#endregion//CompleteExtention



#region Convertion Basic<->Premium



        /// <summary>
        /// Uses only the user's ValidSubscriptions; what makes a subscription valid is decided
        /// outside this class.
        /// </summary>
        public static bool CanConvert(GetUserResult _user)
        {
            return CanConvert(_user.ValidSubscriptions);
        }

        /// <summary>
        /// Determine whether or not the user can convert Basic -> Premium now.
        /// </summary>
        /// <param name="_arrSubscrs"></param>
        /// <returns></returns>
        public static bool CanConvert(Subscription[] _arrSubscrs)
        {
            // FirstOrDefault is used, so duplicate entries of a type do not throw here.
            var premiumSub = _arrSubscrs
                .FirstOrDefault(d => d.Type == AccountSubscriptionType.PREMIUM);

            var basicSub = _arrSubscrs
                .FirstOrDefault(d => d.Type == AccountSubscriptionType.BASIC);

            // A user who already has PREMIUM cannot convert.
            if (premiumSub != null)
                return false;

            // There is nothing to convert without a BASIC subscription.
            if (basicSub == null)
                return false;

            // A BASIC that does not auto-renew must end more than 91 days after today. Example:
            // ending exactly Today + 91 is not greater, so false; Today + 92 gives true.
            if (!basicSub.AutoRenewal)
                return basicSub.Expiry > DateTime.Today.AddDays(MIN_DAYS_TO_CONVERT);

            // An auto-renewing BASIC can always be converted once the checks above pass.
            return true;
        }



        /// <summary>
        /// 91 days; CanConvert and CompleteExtentionAsync use it as the threshold, and it is public
        /// so callers can read it.
        /// </summary>
        public const int MIN_DAYS_TO_CONVERT = 3 * 30 + 1; // in days
        /// <summary>
        /// Upper bound on the days fed into GetConvertedDays, 1095.
        /// </summary>
        const int MAX_NON_CONVERTED_DAYS = 3 * 365;        // in days
        const int MAX_CONVERTED_DAYS = 3 * 365;            // in days
        const int CONVERT_MIN_DAYS = 1;
        /// <summary>
        /// Batch size for GetMultUsersPagedAsync; each request asks for at most this many users.
        /// </summary>
        const int PAGE_SIZE = 100;



        /// <summary>
        /// When converting Basic -> Premium and vice versa; we need to convert the restdays..
        /// </summary>
        /// <param name="_cntDays"></param>
        /// <returns></returns>
        public static int GetConvertedDays(int _cntDays)
        {
            // Caps the input at 1095 days, so the doubling below stays small; negative input
            // passes through unchanged.
            _cntDays = Math.Min(MAX_NON_CONVERTED_DAYS, _cntDays);
            // Two thirds, truncated toward zero. Example: 300 gives 200, 2000 is capped to 1095
            // and gives 730, 1 gives 0, and -10 gives -6.
            return (2 * _cntDays) / 3;
        }


        /// <summary>
        /// When Converting, we need to calc the premium subscription that results from the old basic subscription.
        /// </summary>
        /// <param name="_resUser"></param>
        /// <returns></returns>
        public static DateTime GetConvertedExpiry (GetUserResult _resUser, out DateTime _dtOld)
        {
            // _dtOld is set first so it has a value even on the early return.
            _dtOld = DateTime.MinValue;

            // basic -> premium
            var arrSub = _resUser.ValidSubscriptions;
            var sub = arrSub.FirstOrDefault(d => d.Type == AccountSubscriptionType.BASIC);

            // DateTime.MinValue serves as the result for "no BASIC subscription", in both the
            // return value and _dtOld.
            if (sub == null)
                return DateTime.MinValue;
            
            // Delegates the day arithmetic to the DateTime overload below; _dtOld receives the
            // unconverted expiry.
            var dtNewTime = GetConvertedExpiry(sub.Expiry);

            _dtOld = sub.Expiry;

            return dtNewTime;
        }


        /// <summary>
        /// When Converting, we need to calc the premium subscription that results from the old basic subscription.
        /// </summary>
        /// <param name="_dt"></param>
        /// <returns></returns>
        public static DateTime GetConvertedExpiry (DateTime _dt)
        {
            // Days are counted from today's midnight and rounded up. Example: an expiry 10 days
            // and 6 hours ahead gives 10.25, then 11, then 7, so the result is Today + 7. An
            // expiry in the past yields a date before today.
            int cntDays = (int)Math.Ceiling((_dt.Subtract(DateTime.Today)).TotalDays);
            // Applies the same two-thirds rule and 1095-day cap as CompleteExtentionAsync.
            int cntNewDays = GetConvertedDays(cntDays);
            // The result always falls at midnight, whatever time of day the old expiry had.
            return DateTime.Today.AddDays(cntNewDays);
        }


        


        public static async Task<bool> ConvertAsync(this IAuthClient authClient, string _strAdminToken, string _strUser)
        {
            // Reads the user with the admin token passed in by the caller.
            var resUser = await authClient.ExecuteAsync<AdminGetUserResult>(new AdminGetUserRequest(_strUser, _strAdminToken));

            // CanConvert has already made sure a BASIC subscription exists, so sub below is never
            // null.
            if (!CanConvert(resUser))
                return false;
                        
            // Takes the first BASIC subscription, the same one CanConvert looked at.
            var sub = resUser.ValidSubscriptions.FirstOrDefault(d => d.Type == AccountSubscriptionType.BASIC);
            // The new PREMIUM expiry is about two thirds of the remaining BASIC time.
            DateTime dtNewExpiry = GetConvertedExpiry(sub.Expiry);
            // The BASIC auto-renew flag carries over to the new PREMIUM, as does its Days value.
            bool bAutoRenew = sub.AutoRenewal;

            // PREMIUM is set before BASIC is removed: if the set step fails, the user keeps BASIC
            // and the method returns false.
            // Setting new Premium subscription..
            if (!await authClient.SetSubscription(_strAdminToken, _strUser, AccountSubscriptionType.PREMIUM, dtNewExpiry, sub.Days,
                bAutoRenew))
                return false;

            // The removal result is not checked; the method returns true once PREMIUM was set.
            await authClient.RemoveSubscription(_strAdminToken, _strUser,
                AccountSubscriptionType.BASIC);

            // Logs the old and new expiry dates.
            await authClient.InfoAsync(_strAdminToken, _strUser, string.Format(StringTable.Get(774), sub.Expiry, dtNewExpiry));

            // True means the PREMIUM set succeeded; it does not confirm that BASIC was removed.
            return true;
        }




#endregion //Convert   



        #region Validation


        /// <summary>
        /// Extends the membership by a serial.
        /// </summary>
        /// <param name="authClient">the auth server client usd for communication</param>
        /// <param name="strUser">the user</param>
        /// <param name="strToken">the user's session token</param>
        /// <param name="strSN">the serial to validate</param>
        /// <returns>null if the serial is not valid. otherwise a new Extention object.</returns>
        public static async Task<Extention> ExtendMembershipSerial(this IAuthClient authClient, string strUser, string strToken, string strSN)
        {
            // Stays null only until the serial request returns; the request is built first and
            // sent after the user snapshot is taken.
            EnterSNResult resEnterSN = null;

            // Uses the legacy serial request under the user's own token.
            var reqEnterSN = new EnterLegacySnRequest(strUser, strToken);

            reqEnterSN.SN = strSN;

            // Snapshot of the user before the serial is entered, used later to check that the
            // expiry really moved.
            var resUser = await authClient.ExecuteAsync<GetUserResult>(new GetUserRequest(strUser, strToken));
            
            // Sends the serial; the response carries Days, ResultCode and a Premium flag.
            resEnterSN = await authClient.ExecuteAsync<EnterSNResult>(reqEnterSN);

            // Only responses that report days go through the ERROR check below.
            if (resEnterSN.Days > 0)
            {

                // Marks a failed entry that still reports days with a specific result type,
                // which the check below reads.
                if (resEnterSN.ResultCode == SubmitSNResultType.ERROR)
                {
                    resEnterSN.ResultType =ResultType.LOGIN_FAILED_WRONG_SN; 
                }

            }

            // Admin token for the server log entries in both the success and the failure path.
            string strAdminTkn = await authClient.CreateAdminTokenAsync();

            // Success needs all three: no LOGIN_FAILED_WRONG_SN mark, an OK code and a positive
            // day count.
            if (resEnterSN.ResultType != ResultType.LOGIN_FAILED_WRONG_SN && resEnterSN.ResultCode == SubmitSNResultType.OK && resEnterSN.Days > 0)
            {
                // Rereads the user after the entry to see the new expiry.
                var resNewUser = await authClient.ExecuteAsync<GetUserResult>(new GetUserRequest(strUser, strToken));

                // The response's Premium flag picks which subscription type to compare.
                var typCurrentSub = (resEnterSN.Premium)
                    ?  AccountSubscriptionType.PREMIUM
                    : AccountSubscriptionType.BASIC;

                // The new subscription must exist and end after the old one, or after DateTime.Now
                // when there was none before; otherwise the method falls through to the error log
                // and returns null.
                var newExpirySub = resNewUser.ValidSubscriptions
                    .FirstOrDefault(d => d.Type == typCurrentSub);

                // Taken from the snapshot made before the serial was entered.
                var oldExpirySub = resUser.ValidSubscriptions
                    .FirstOrDefault(d => d.Type == typCurrentSub);

                // Calculating the non added time left..
                if
                (
                    newExpirySub != null
                        &&
                    newExpirySub.Expiry > ((oldExpirySub != null) ? oldExpirySub.Expiry : DateTime.Now)
                )
                {
                    // The returned expiry is the new end date read back from the server, not a day
                    // count.
                    DateTime dtExtention = newExpirySub.Expiry;

                    // log..
                    await authClient.InfoAsync(strAdminTkn, strUser, string.Format(StringTable.Get(861),
                        strSN, typCurrentSub, resEnterSN.Days));

                    // Extention holds only the type and the new expiry.
                    return new Extention(typCurrentSub, dtExtention);
                }
            }

            // Every unsuccessful path ends here, including an OK result whose expiry did not move.
            await authClient.ErrorAsync(strAdminTkn, strUser, string.Format(StringTable.Get(928),
                strSN, resEnterSN.ResultCode));

            // null signals failure to the caller; details exist only in the server log.
            return null;

        }


        /// <summary>
        /// Test username existence.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <param name="_strUser">User.</param>
        /// <returns></returns>
        public static async Task<bool> UserExistsAsync(this IAuthClient authClient, string _strUser)
        {
            // Looks up by name with no token; any result other than NOTFOUND, including other
            // errors, counts as existing.
            var resUserExists = await authClient.ExecuteAsync<GetUserResult>(new GetUserRequest(_strUser));

            return resUserExists.ResultCode != GetUserResultType.NOTFOUND;
        }

        /// <summary>
        /// Test email for usage.
        /// </summary>
        /// <param name="authClient">Authentication server client.</param>
        /// <param name="_strEmail">Email.</param>
        /// <returns></returns>
        public static async Task<bool> EmailExistsAsync(this IAuthClient authClient, string _strEmail)
        {
            // Uses the same one-argument GetUserRequest as UserExistsAsync, passing the email text
            // in place of a user name.
            var resEmailExists = await authClient.ExecuteAsync<GetUserResult>(new GetUserRequest(_strEmail));

            return resEmailExists.ResultCode != GetUserResultType.NOTFOUND;
        }

        public static async Task<bool> EmailExistsAsync(this IAuthClient authClient, string _strEmail, string _strOkUser)
        {
            var resEmailExists = await authClient.ExecuteAsync<GetUserResult>(new GetUserRequest(_strEmail));
                        
            // True only when the email is found and belongs to a user other than _strOkUser; != on
            // strings compares ordinally and is case-sensitive.
            return (resEmailExists.ResultCode != GetUserResultType.NOTFOUND) && (resEmailExists.User != _strOkUser);

        }

        public static async Task<bool> EmailExistsAsync(this IAuthClient authClient, string _strAdminToken, string _strEmail, string _strOkUser)
        {
            // Admin search that may return several matching user names.
            var resEmailExists = await authClient.ExecuteAsync<MultipleUsersResult>(new AdminFindUsersRequest(_strEmail, _strAdminToken));
            
            // Example: no users gives false; two or more give true; exactly one that equals
            // _strOkUser, ignoring case, gives false.
            return (resEmailExists.Users.Length > 0) && ((resEmailExists.Users.Length > 1) || (!resEmailExists.Users[0].Equals(_strOkUser, StringComparison.InvariantCultureIgnoreCase)));
            
        }

        /// <summary>
        /// Sets a user's language
        /// </summary>
        /// <param name="authClient"></param>
        /// <param name="_user">User.</param>
        /// <param name="_token">Server token.</param>
        /// <param name="_lang">Language.</param>
        /// <returns></returns>
        public static async Task SetUserLangAsync(this IAuthClient authClient, string _user, string _token, string _lang)
        {
            // Read-modify-write: the user is fetched first and the set request is built from that
            // result with only Lang overridden.
            GetUserResult guRes = await authClient.ExecuteAsync<GetUserResult> (new GetUserRequest(_user, _token));
            // The set result is not inspected, and the method reports no status to the caller.
            await authClient.ExecuteAsync<SetUserResult>
                (
                    new SetUserRequest(_token, guRes)
                    {
                        Lang = _lang
                    }
                );
        }

        /// <summary>
        /// Get multiple users paged
        /// </summary>
        /// <param name="authClient"></param>
        /// <param name="_user">Server user.</param>
        /// <param name="_token">Server token.</param>
        /// <param name="_users">User set.</param>
        public static async Task<UserData[]> GetMultUsersPagedAsync(this IAuthClient authClient, string _user, string _token, string[] _users)
        {
            // Collects the results of every batch in the order they come back.
            List<UserData> lstUsr = new List<UserData>();

            // Walks the names in steps of 100. Example: 250 names send three requests covering
            // 0-99, 100-199 and 200-249; an empty array sends none and returns an empty array.
            for (int lo = 0; lo < _users.Count(); lo += PAGE_SIZE)
            {
                // Skip and Take build each batch, so the last batch may be shorter than PAGE_SIZE.
                string[] arrUsers = _users.Skip(lo).Take(PAGE_SIZE).ToArray();

                // The requests are awaited one after another, never in parallel.
                AdminMultiGetUsersResult resMulUsers = await authClient.ExecuteAsync<AdminMultiGetUsersResult> (
                    new AdminMultiGetUsersRequest(_user, _token) { Users = arrUsers });

                // Each batch's Users are appended as returned; result codes are not checked.
                lstUsr.AddRange(resMulUsers.Users);
            }

            return lstUsr.ToArray();
        }

        /// <summary>
        /// Validate user with password
        /// </summary>
        /// <param name="authClient"></param>
        /// <param name="_userName">user.</param>
        /// <param name="_oldPwd">password.</param>
        /// <returns></returns>
        public static async Task<bool> ValidateAsync(this IAuthClient authClient, string _userName, string _oldPwd)
        {
            // True only for LoginResultType.OK; the token from the login is dropped.
            LoginResult loginRes = await authClient.ExecuteAsync<LoginResult> (new LoginRequest(_userName, _oldPwd));
            return loginRes.ResultCode == LoginResultType.OK;
        }
        
        /// <summary>
        /// Login validation.
        /// </summary>
        /// <param name="authClient"></param>
        /// <param name="_userName">user.</param>
        /// <param name="_oldPwd">password.</param>
        /// <returns></returns>
        public static async Task<LoginResultType> LoginValidateAsync(this IAuthClient authClient, string _userName, string _oldPwd)
        {
            // Returns the raw login result code so the caller can tell failure kinds apart.
            var loginResult = await authClient.ExecuteAsync<LoginResult>(new LoginRequest(_userName, _oldPwd));
            return loginResult.ResultCode;
        }

        /// <summary>
        /// Gets login token.
        /// </summary>
        /// <param name="authClient"></param>
        /// <param name="_userName"></param>
        /// <param name="_pwd"></param>
        /// <returns></returns>
        public static async Task<string> GetLoginTokenAsync(this IAuthClient authClient, string _userName, string _pwd)
        {
            // Returns Token without checking ResultCode, so the value on a failed login is
            // whatever the server put there.
            var resLogin = await authClient.ExecuteAsync<LoginResult> (new LoginRequest(_userName, _pwd));
            return resLogin.Token;
        }

        public static string GetLoginToken(this IAuthClient authClient, string _userName, string _pwd)
        {
            // Blocking twin of GetLoginTokenAsync with the same unchecked Token.
            LoginResult pResult = authClient.Execute<LoginResult>(new LoginRequest(_userName, _pwd));
            return pResult.Token;
        }

        /// <summary>
        /// Validate credit card.
        /// </summary>
        /// <param name="authClient"></param>
        /// <param name="_strUser"></param>
        /// <param name="idCC"></param> 
        /// <param name="_bValidated"></param>
        /// <returns></returns>
        public static async Task<bool> SetCreditCardValidatedAsync(this IAuthClient authClient, string _strUser, int idCC, bool _bValidated)
        {
            // Gets its own admin token, so the caller needs none.
            var strAdminTkn = await authClient.CreateAdminTokenAsync();

            // The server answers with the user's card list, which is used to confirm the change.
            var cc = await authClient.ExecuteAsync<GetCreditCardsResult>(new AdminSetValidatedCardRequest(_strUser, strAdminTkn)
            {
                ID = idCC,
                Validated = _bValidated
            });

            // SingleOrDefault throws if two cards share the ID; a missing card yields null.
            var findCC = cc.CreditCards.SingleOrDefault(d => d.ID == idCC);
            // Success is judged by reading back the card's Validated flag rather than by a result
            // code.
            return findCC != null && findCC.Validated == _bValidated;
        }

        public static Task<bool> SetCreditCardValidatedAsync(this IAuthClient authClient, string _strUser, CreditCard _cc, bool _bValidated)
        {
            // Uses only the card's ID; the other fields of _cc are not sent.
            return SetCreditCardValidatedAsync(authClient, _strUser, _cc.ID, _bValidated);
        }


        #endregion//Validation



        /// <summary>
        /// Immutable result of ExtendMembershipSerial, holding the subscription type and its new
        /// expiry.
        /// </summary>
        public class Extention
        {
            private readonly DateTime expiry;
            private readonly AccountSubscriptionType type;

            /// <summary>
            /// The internal constructor means only code in this assembly can create instances.
            /// </summary>
            internal Extention(AccountSubscriptionType type, DateTime expiry)
            {
                this.type = type;
                this.expiry = expiry;
            }

            public DateTime Expiry { get { return expiry; } }
            public AccountSubscriptionType Type { get { return type; } }
        }

        #endregion//ValviNixClient Sequence Extensions
    }
}
