/*
 * Checks ConvertAsync against an in-process account service that records requests and answers them
 * from per-type handlers. The user holds one basic subscription, setting the new subscription is
 * answered with code 1, and the call must return false without sending a removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValviNix;
using ValviNix.Messages;
using Xunit;

namespace PlayChess.Tests.ValviNix
{
	public class ValviNixClientTests
	{
		/// <summary>
		/// Account service in process: keeps the requests it is sent and answers each with the
		/// result its handler gives for that request type.
		/// </summary>
		private class AccountService : IAuthClient
		{
			/// <summary>
			/// Kept in arrival order so the test can check which requests ConvertAsync sent.
			/// </summary>
			public readonly List<IGenericRequest> Requests = new List<IGenericRequest>();
			public readonly Dictionary<Type, Func<IGenericRequest, IGenericResult>> Answers = new Dictionary<Type, Func<IGenericRequest, IGenericResult>>();

			public T Execute<T>(IGenericRequest _req) where T : IGenericResult
			{
				Requests.Add(_req);
				// A request type with no handler makes the dictionary lookup throw.
				return (T)Answers[_req.GetType()](_req);
			}

			public Task<T> ExecuteAsync<T>(IGenericRequest _req) where T : IGenericResult
			{
				// Both async overloads run synchronously and return an already completed task.
				return Task.FromResult(Execute<T>(_req));
			}

			public Task<T> ExecuteAsync<T>(IGenericRequest<T> _req) where T : IGenericResult
			{
				return Task.FromResult(Execute<T>(_req));
			}
		}

		[Fact]
		public async Task ConvertKeepsBasicWhenPremiumIsRefused()
		{
			AccountService svc = new AccountService();
			// One BASIC subscription of 30 days with auto renewal, expiring 30 days from today.
			svc.Answers[typeof(AdminGetUserRequest)] = _r => new AdminGetUserResult { ValidSubscriptions = new[] {
				new Subscription { Type = AccountSubscriptionType.BASIC, Days = 30, AutoRenewal = true, Expiry = DateTime.Today.AddDays(30) } } };
			svc.Answers[typeof(AdminSetSubscriptionRequest)] = _r => new AdminSetSubscriptionResult { ResultCode = (SubscriptionResultType)1 };
			svc.Answers[typeof(AdminRemoveSubscriptionRequest)] = _r => new AdminRemoveSubscriptionResult { ResultCode = SubscriptionResultType.OK };

			Assert.False(await svc.ConvertAsync("admintoken", "anna"));
			// The removal handler is registered so a wrong call is caught by this assertion rather
			// than by a missing handler.
			Assert.DoesNotContain(svc.Requests, _r => _r is AdminRemoveSubscriptionRequest);
		}
	}
}
