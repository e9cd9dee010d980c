/*
 * A static client that flattens request objects into form parameters, posts them to
 * CBAccountServer and deserializes the JSON reply into a typed result. FormatParamIteratively
 * produces the pairs and HttpBuildQuery joins them into a body. HttpPost or HttpPostAsync sends
 * that body after PrepareHttpWebRequest applies keep-alive, the debug header and the user agent.
 * HttpReceiveResponse parses the reply and turns certain result codes into token or maintenance
 * exceptions. The settings are static fields read on every request, so changing one affects all
 * later calls on every thread.
 */
using ValviNix.Messages;
using ValviNix.Extern;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

using Uri = System.Uri;
using System.Globalization;
using Convert = System.Convert;

namespace ValviNix
{
    public static class ValviNixClient
    {
        const string TAG = "ValviNixClient";

        /// <summary>
        /// Application identifier.
        /// </summary>
        public static string App
        {
            get { return _sApp; }
            set { _sApp = value; }
        }
        static string _sApp;

        /// <summary>
        /// Debug tag sent as an HTTP header with requests.
        /// </summary>
        public static string DebugString
        {
            get { return _sDebug; }
            set { _sDebug = value; }
        }
        static string _sDebug;

        /// <summary>
        /// Default keep-alive flag for HTTP connections.
        /// </summary>
        public static bool KeepAlive
        {
            get { return _bKeepAlive; }
            set { _bKeepAlive = value; }
        }
        static bool _bKeepAlive;

        /// <summary>
        /// Get default UserAgent string.
        /// </summary>
        public static string DefaultUserAgent
        {
            get
            {
                var name = Assembly.GetExecutingAssembly().GetName();
                // Entry 19 is a format string that receives the assembly name as {0} and the
                // version as {1}.
                return string.Format(StringTable.Get(19), name.Name, name.Version);
            }
        }

        /// <summary>
        /// Set/get current HTTP user agent for this client.  Set to empty string to use the default from framework.
        /// </summary>
        public static string UserAgent
        {
            get { return _sUserAgent; }
            set { _sUserAgent = value; }
        }
        static string _sUserAgent;


        /// <summary>
        /// ValviNixClient URL for the Account Server
        /// </summary>
        public static string CBAccountServer
        {
            get { return _sCBAccountServer; }
            set { _sCBAccountServer = value; }
        }
        static string _sCBAccountServer;

        /// <summary>
        /// ValviNix public WebAPi client Singleton.
        /// </summary>
        public static IAuthClient Instance { get { return _ac; } }
        /// <summary>
        /// Created once during type initialization; the readonly field keeps the same instance for
        /// the life of the process.
        /// </summary>
        static readonly IAuthClient _ac = new ValviNixClientInst();


        /// <summary>
        /// Runs before the first member is used, so StringTable is loaded by then. KeepAlive starts
        /// false, so the single-request overloads close their connection unless a caller opts in.
        /// </summary>
        static ValviNixClient()
        {
            _sApp = StringTable.Get(401);
            _sCBAccountServer = StringTable.Get(420);
            _sUserAgent = StringTable.Get(473);
            _bKeepAlive = false;
        }

        /// <summary>
        /// Execute a single IGenericRequest with default _bKeepAlive.
        /// </summary>
        public static T Execute<T>(IGenericRequest _req) where T : IGenericResult
        {
            return Execute<T>(_req, KeepAlive);
        }

        /// <summary>
        /// Execute a single IGenericRequest over one HTTP transaction using the specified _bKeepAlive.
        /// </summary>
        public static T Execute<T>(IGenericRequest _req, bool _bKeepAlive) where T : IGenericResult
        {
            // Flattening runs outside the try, so reflection errors propagate unchanged and carry
            // no LastRequest.
            var collParam = FormatParamIteratively(_req);

            try
            {
                return HttpPost<T>(collParam, _bKeepAlive, _req.Debug);
            }
            catch (ValviNixException ex)
            {
                // A LastRequest that is already set is kept, and only a null one is filled.
                // HttpPost wraps every other exception in ValviNixException, so network and parse
                // failures also reach this catch. The bare throw keeps the stack trace.
                ex.LastRequest = ex.LastRequest ?? _req;
                throw;
            }
        }

        /// <summary>
        /// Execute a single IGenericRequest with default _bKeepAlive.
        /// </summary>
        public static Task<T> ExecuteAsync<T>(IGenericRequest _req) where T : IGenericResult
        {
            return ExecuteAsync<T>(_req, KeepAlive);
        }

        /// <summary>
        /// Execute a single IGenericRequest over one HTTP transaction using the specified _bKeepAlive.
        /// </summary>
        public static async Task<T> ExecuteAsync<T>(IGenericRequest _req, bool _bKeepAlive) where T : IGenericResult
        {
            var collParam = FormatParamIteratively(_req);

            try
            {
                return await HttpPostAsync<T>(collParam, _bKeepAlive, _req.Debug);
            }
            catch (ValviNixException ex)
            {
                // For the async path, the exception surfaces at the await, so the request is
                // attached here in the same way.
                ex.LastRequest = ex.LastRequest ?? _req;
                throw;
            }
        }

        /// <summary>
        /// Execute a batch of IGenericRequests using a single HTTP transaction (KeepAlive always set to true).
        /// </summary>
        public static object[] Execute(IGenericRequest[] _arrReqs)
        {
            // Each request gets its own HTTP transaction. Keep-alive is true for all but the last,
            // so three requests use true, true, false and the connection closes after the final
            // one. The first failure stops the loop, and the results gathered so far are lost with
            // it.
            var batchResponses = new object[_arrReqs.Count()];
            for (var i = 0; i < _arrReqs.Count(); ++i)
            {
                var request = _arrReqs[i];
                batchResponses[i] = Execute<GenericResult>(request, i < _arrReqs.Count() - 1);
            }
            return batchResponses;
        }

        /// <summary>
        /// Turns the public readable, non-indexed properties of obj into name/value pairs,
        /// recursing into arrays and nested objects. Static properties, including inherited ones,
        /// are read as well, and [IgnoreDataMember] excludes a property.
        /// </summary>
        static NameValueCollection FormatParamIteratively(object obj, string prefix = "")
        {
            var parameters = new NameValueCollection();
            var properties = obj.GetType().GetProperties(BindingFlags.Public |
                                                BindingFlags.Instance |
                                                BindingFlags.Static |
                                                BindingFlags.FlattenHierarchy).Where(p => p.CanRead && !p.GetIndexParameters().Any()).Where(p => !p.GetCustomAttributes<IgnoreDataMemberAttribute>().Any()).ToArray();
            foreach (var property in properties)
            {
                var dataMember = property.GetCustomAttributes<DataMemberAttribute>().FirstOrDefault();
                var name = property.Name;
                // A [DataMember] Name replaces the property name, and the result is then
                // lowercased, so keys are always lowercase.
                if (dataMember != null)
                {
                    name = dataMember.Name;
                }

                name = name.ToLowerInvariant();

                var value = property.GetValue(obj);

                // Null values become an empty string, so the key is still sent.
                if (value == null)
                    value = "";

                // Doubles and floats use the invariant culture so 1.5 is sent as "1.5" in every
                // locale. Non-primitive value types such as decimal or DateTime skip this branch
                // and reach the ToString below with the current culture.
                if (value.GetType().IsPrimitive)
                {
                    if (value is double)
                    {
                        value = ((double)value).ToString(CultureInfo.InvariantCulture);
                    }

                    if (value is float)
                    {
                        value = ((float)value).ToString(CultureInfo.InvariantCulture);
                    }
                }
                else if (value.GetType().IsArray)
                {
                    var array = (Array)value;
                    var length = array.Length;
                    // The count key comes from entry 36 and each element key from entry 55 with
                    // the name and index. These keys use name without prefix; only the final plain
                    // key carries prefix.
                    parameters[string.Format(StringTable.Get(36), name)] = length.ToString();
                    for (int i = 0; i < length; i++)
                    {
                        // String elements are stored directly. Any other element is flattened
                        // recursively, using its element key as the prefix.
                        if (array.GetValue(i) is string) { parameters[string.Format(StringTable.Get(55), name, i)] = (string)array.GetValue(i); continue; }
                        // NameValueCollection.Add(collection) merges the child entries, appending
                        // values to keys that already exist. The indexer later reads such keys
                        // back comma-joined.
                        parameters.Add(FormatParamIteratively(array.GetValue(i), string.Format(StringTable.Get(55), name, i)));
                    }
                }
                else if (!(value is string) && !value.GetType().IsValueType)
                {
                    // Non-string reference types are flattened under a prefix built from entry 74.
                    // A string is a reference type too, which is why it is excluded here.
                    parameters.Add(FormatParamIteratively(value, string.Format(StringTable.Get(74), name)));
                }

                // Every property, including arrays and nested objects, also gets a plain key
                // holding value.ToString().
                parameters[prefix + name] = value.ToString();
            }
            return parameters;
        }

        static async Task<T> HttpPostAsync<T>(NameValueCollection _nvc, bool _bKeepAlive = false, string _sDebug = null) where T : IGenericResult
        {
            // The body is built before the try so the wrapping message below can include it.
            var requestPostData = HttpBuildQuery(_nvc);

            try
            {
                var request = WebRequest.CreateHttp(CBAccountServer);

                PrepareHttpWebRequest(request, _bKeepAlive, _sDebug);

                using (var requestStream = await request.GetRequestStreamAsync())
                {
                    // Values are URL-encoded, so ASCII holds them. Keys are not encoded, and ASCII
                    // turns any non-ASCII character in a key into '?'.
                    var baReqPostData = Encoding.ASCII.GetBytes(requestPostData);
                    await requestStream.WriteAsync(baReqPostData, 0, baReqPostData.Count());
                    await requestStream.FlushAsync();
                }

                // The request stream is closed before asking for the response, so the body is
                // complete when the server answers.
                using (var httpResponse = (HttpWebResponse)await request.GetResponseAsync())
                {
                    return HttpReceiveResponse<T>(httpResponse);
                }
            }
            catch (ValviNixException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // ValviNix exceptions from parsing pass through untouched. Every other failure is
                // wrapped with entry 83 followed by the full post body.
                throw new ValviNixException(StringTable.Get(83) + requestPostData, ex);
            }
        }

        static void PrepareHttpWebRequest(HttpWebRequest request, bool _bKeepAlive, string _sDebug)
        {
            request.KeepAlive = _bKeepAlive;
            request.Method = StringTable.Get(112);
            request.Timeout = 86400000; // 24 hours for all transactions
            // A per-request debug value wins over DebugString, and the header is added only when
            // the chosen value is non-empty.
            _sDebug = _sDebug ?? DebugString;
            if (!String.IsNullOrEmpty(_sDebug))
            {
                request.Headers[StringTable.Get(121)] = _sDebug;
            }
            // An empty UserAgent leaves the framework default in place.
            if (!string.IsNullOrEmpty(UserAgent))
            {
                request.UserAgent = UserAgent;
            }
        }

        /// <summary>
        /// The blocking counterpart of HttpPostAsync, with the same body building, ordering and
        /// exception wrapping.
        /// </summary>
        static T HttpPost<T>(NameValueCollection _nvc, bool _bKeepAlive = false, string _sDebug = null) where T : IGenericResult
        {
            var requestPostData = HttpBuildQuery(_nvc);

            try
            {
                var request = WebRequest.CreateHttp(CBAccountServer);

                PrepareHttpWebRequest(request, _bKeepAlive, _sDebug);

                using (var requestStream = request.GetRequestStream())
                {
                    var baReqPostData = Encoding.ASCII.GetBytes(requestPostData);
                    requestStream.Write(baReqPostData, 0, baReqPostData.Count());
                    requestStream.Flush();
                }

                using (var httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    return HttpReceiveResponse<T>(httpResponse);
                }
            }
            catch (ValviNixException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ValviNixException(StringTable.Get(83) + requestPostData, ex);
            }
        }

        static T HttpReceiveResponse<T>(HttpWebResponse http_rsp) where T : IGenericResult
        {
            using (var httpStream = http_rsp.GetResponseStream())
            {
                using (var mem = new MemoryStream())
                {
                    // The whole reply is buffered in memory before parsing.
                    httpStream.CopyTo(mem);
                    var barr = mem.ToArray();
                    if (barr == null || barr.Length == 0)
                    {
                        // This plain Exception is raised inside HttpPost's try, so callers receive
                        // it wrapped in ValviNixException along with the request data.
                        throw new Exception(StringTable.Get(142));
                    }

                    return HttpReceiveResponse<T>(barr);
                }
            }
        }

        static T HttpReceiveResponse<T>(byte[] barr) where T : IGenericResult
        {
            var jsonSerializer = new DataContractJsonSerializer(typeof(T));
            // T's data contract must match the JSON reply, or ReadObject throws and the caller
            // wraps that error.
            var output = (T)jsonSerializer.ReadObject(new MemoryStream(barr));

            // The token check runs before the maintenance check. Both exceptions derive from
            // ValviNixException, so they escape HttpPost unwrapped.
            if (IsInvalidToken(output))
                throw new ValviNixInvalidTokenException(output.Result);

            if (IsServerMaintenance(output))
                throw new CBServerMaintenanceException(output.Result);

            return output;
        }

        static bool IsServerMaintenance(IGenericResult _out)
        {
            // Reports maintenance only when Result equals entry 171 and ResultType is 0; any other
            // ResultType returns false.
            if (_out.Result == StringTable.Get(171))
            {
                return _out.ResultType == 0;
            }

            return false;
        }

        static string HttpBuildQuery(NameValueCollection nvc)
        {
            var query = new StringBuilder();
            // One pair per key, since the indexer returns all values of a key comma-joined. Three
            // keys give three pairs and two separators, and an empty collection gives an empty
            // string.
            for (var i = 0; i < nvc.Count; i++)
            {
                var key = nvc.AllKeys[i];
                var value = WebUtility.UrlEncode(nvc[key]);
                query.Append(string.Format(StringTable.Get(208), key, value));
                if (i != nvc.Count - 1)
                {
                    query.Append(StringTable.Get(223));
                }
            }
            return query.ToString();
        }

        static bool IsInvalidToken(IGenericResult _out)
        {
            // Any nonzero ResultType is never treated as a token error. With 0, Result must
            // exactly equal entry 226 or entry 253.
            if (_out.ResultType != 0)
                return false;

            return _out.Result == StringTable.Get(226) || _out.Result == StringTable.Get(253);
        }

        public static string EncodeAndBase64(string text)
        {
            // Null and empty input are returned unchanged. Otherwise the text is HTML-encoded
            // first, and DecodeBase64 reverses both steps in the opposite order.
            if (String.IsNullOrEmpty(text)) return text;
            return Base64(WebUtility.HtmlEncode(text));
        }

        public static string Base64(string text)
        {
            if (String.IsNullOrEmpty(text)) return text;
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        }

        public static string DecodeBase64(string text)
        {
            try
            {
                // A null text throws here inside the try, so null comes back as the result.
                if (text.Length == 0) return text;
                text = text.Trim(new char[] { '"' });
                // The text is URL-decoded only when it contains entry 280.
                if (text.Contains(StringTable.Get(280)))
                {
                    text = WebUtility.UrlDecode(text);
                }
                var barr = Convert.FromBase64String(text);
                return WebUtility.HtmlDecode(System.Text.Encoding.UTF8.GetString(barr));
            }
            catch (Exception) { };
            // On any failure the text is returned after the quote trimming and URL decoding done
            // so far, not necessarily as it was passed in.
            return text;
        }

        /// <summary>
        /// An empty esyi is replaced by entry 283. sz_le_mdp must not be null, since ToCharArray is
        /// called on it.
        /// </summary>
        internal static string DecodeRandomESYI(string esyi, string sz_le_mdp)
        {
            if (String.IsNullOrEmpty(esyi)) esyi = StringTable.Get(283);

            var ret = sz_le_mdp + esyi;
            var sz_un_priy = esyi.ToCharArray();
            var sz_le_mdp_s = sz_le_mdp.ToCharArray();
            var ret_s = ret.ToCharArray();

            var i_le_mdp = 0;
            var i_un_priy = 0;
            // Odd slots take sz_le_mdp in order, and the other slots take esyi from its end
            // backwards. With "ab" and "xyz" this gives z,a,y,b,x, so "zaybx". A slot whose source
            // has run out keeps the character from the plain concatenation: "abcd" and "x" give
            // "xacbx".
            for (var i = 0; i < ret_s.Length; ++i)
            {
                var cam = (i & 1) != 0;
                if (cam && i_le_mdp < sz_le_mdp_s.Length)
                {
                    ret_s[i] = sz_le_mdp_s[i_le_mdp++];
                }
                else
                {
                    if (i_un_priy < sz_un_priy.Length)
                    {
                        ret_s[i] = sz_un_priy[sz_un_priy.Length - i_un_priy - 1];
                        i_un_priy++;
                    }
                }
            }

            return EncodeAndBase64(new string(ret_s));
        }

        /// <summary>
        /// Rejects exact, case-sensitive matches against six table entries, then anything under 5
        /// characters, so "abcd" fails. A null pw passes the comparisons and throws at Length.
        /// </summary>
        public static bool PasswordValid(string pw)
        {
            if (pw == StringTable.Get(292))
                return false;
            if (pw == StringTable.Get(311))
                return false;
            if (pw == StringTable.Get(330))
                return false;
            if (pw == StringTable.Get(343))
                return false;
            if (pw == StringTable.Get(360))
                return false;
            if (pw == StringTable.Get(375))
                return false;
            if (pw.Length < 5)
                return false;
            return true;
        }


        /// <summary>
        /// Entry 386 is formatted with the server URL as {0} and the built query as {1}.
        /// </summary>
        internal static string BuildRequestUrl(object obj)
        {
            var parameters = FormatParamIteratively(obj);
            return string.Format(StringTable.Get(386), CBAccountServer, HttpBuildQuery(parameters));
        }
    }

    /// <summary>
    /// LastRequest holds the request object that was being executed when the error occurred.
    /// </summary>
    public class ValviNixException : Exception
    {
        object _lastOutObj;
        public object LastRequest { set { _lastOutObj = value; } get { return _lastOutObj; } }

        public ValviNixException(string _msg) : this(_msg, null, null) { }
        public ValviNixException(string _msg, Exception _inner) : this(_msg, _inner, null) { }
        public ValviNixException(string _msg, Exception _inner, object _oLastOut) : base(_msg, _inner)
        {
            LastRequest = _oLastOut;
        }

        public override string ToString()
        {
            var strRet = base.ToString();
            if (LastRequest != null)
            {
                // Entry 504 is formatted with LastRequest's ToString and placed before the base
                // text.
                strRet = string.Format(StringTable.Get(504), LastRequest) + strRet;
            }
            return strRet;
        }
    }
}
