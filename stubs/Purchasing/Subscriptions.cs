// Stand-in of Unity IAP: subscription look-up that always answers "not subscribed, expired" (the stand-in store sells no subscription).
using System;

namespace UnityEngine.Purchasing
{
	public enum Result
	{
		True,
		False,
	}

	public class SubscriptionManager
	{
		readonly Product product;

		public SubscriptionManager(Product product, string introJson)
		{
			this.product = product;
		}

		public SubscriptionInfo getSubscriptionInfo()
		{
			return new SubscriptionInfo(product != null ? product.definition.id : null);
		}
	}

	/// <summary>
	/// No subscription is ever active: both dates are the Unix epoch (UTC), no time remains, and
	/// the answers are not subscribed, expired, not cancelled, no free trial, not auto-renewing.
	/// </summary>
	public class SubscriptionInfo
	{
		static readonly DateTime Never = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		readonly string productId;

		internal SubscriptionInfo(string productId)
		{
			this.productId = productId;
		}

		public string getProductId()
		{
			return productId;
		}

		public DateTime getPurchaseDate()
		{
			return Never;
		}

		public DateTime getExpireDate()
		{
			return Never;
		}

		public TimeSpan getRemainingTime()
		{
			return TimeSpan.Zero;
		}

		public TimeSpan getSubscriptionPeriod()
		{
			return TimeSpan.Zero;
		}

		public Result isSubscribed()
		{
			return Result.False;
		}

		public Result isExpired()
		{
			return Result.True;
		}

		public Result isCancelled()
		{
			return Result.False;
		}

		public Result isFreeTrial()
		{
			return Result.False;
		}

		public Result isAutoRenewing()
		{
			return Result.False;
		}
	}
}
