// Stand-in of the Adjust attribution SDK: start and events are kept in memory and logged; nothing is sent and no attribution ever arrives.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production,
	}

	public enum AdjustLogLevel
	{
		Verbose,
		Debug,
		Info,
		Warn,
		Error,
		Suppress,
	}

	public class AdjustConfig
	{
		public AdjustConfig(string appToken, AdjustEnvironment environment)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public string appToken { get; private set; }

		public AdjustEnvironment environment { get; private set; }

		public AdjustLogLevel? logLevel { get; set; }

		public bool sendInBackground { get; private set; }

		public bool eventBufferingEnabled { get; private set; }

		/// <summary>Kept, never called: the stand-in learns no attribution.</summary>
		public Action<AdjustAttribution> attributionChangedDelegate { get; private set; }

		public void setSendInBackground(bool sendInBackground)
		{
			this.sendInBackground = sendInBackground;
		}

		public void setEventBufferingEnabled(bool eventBufferingEnabled)
		{
			this.eventBufferingEnabled = eventBufferingEnabled;
		}

		/// <summary>
		/// sceneName is ignored here; in Adjust it names the scene object that receives the
		/// attribution callbacks.
		/// </summary>
		public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust")
		{
			this.attributionChangedDelegate = attributionChangedDelegate;
		}
	}

	public class AdjustEvent
	{
		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public string eventToken { get; private set; }

		public double? revenue { get; private set; }

		public string currency { get; private set; }

		public string transactionId { get; private set; }

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}

		public void setTransactionId(string transactionId)
		{
			this.transactionId = transactionId;
		}
	}

	public class AdjustAttribution
	{
		public string trackerToken { get; set; }

		public string trackerName { get; set; }

		public string network { get; set; }

		public string campaign { get; set; }

		public string adgroup { get; set; }

		public string creative { get; set; }

		public string clickLabel { get; set; }

		public string adid { get; set; }
	}

	/// <summary>
	/// The scene's Adjust object. The static calls record what they are given (StartedConfig,
	/// SessionCallbackParameters, TrackedEvents) and log it with Debug.Log.
	/// </summary>
	public class Adjust : MonoBehaviour
	{
		/// <summary>
		/// Nothing in this stub reads these fields, as it has no Awake. In Adjust, the inspector
		/// fields are used to start the SDK on Awake unless it is set to start manually.
		/// </summary>
		public AdjustEnvironment environment = AdjustEnvironment.Sandbox;
		public AdjustLogLevel logLevel = AdjustLogLevel.Info;

		static AdjustConfig startedConfig;
		static readonly Dictionary<string, string> sessionCallbackParameters = new Dictionary<string, string>();
		static readonly List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

		public static AdjustConfig StartedConfig
		{
			get { return startedConfig; }
		}

		public static IReadOnlyDictionary<string, string> SessionCallbackParameters
		{
			get { return sessionCallbackParameters; }
		}

		public static IReadOnlyList<AdjustEvent> TrackedEvents
		{
			get { return trackedEvents; }
		}

		public static void start(AdjustConfig adjustConfig)
		{
			startedConfig = adjustConfig;
			// A null config throws here when appToken is read, whereas Adjust logs that the config
			// is missing and returns.
			UnityEngine.Debug.Log("Adjust stand-in: start " + adjustConfig.appToken + " (" + adjustConfig.environment + "), nothing is sent");
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			trackedEvents.Add(adjustEvent);
			string revenue = adjustEvent.revenue.HasValue ? " revenue " + adjustEvent.revenue.Value + " " + adjustEvent.currency : string.Empty;
			UnityEngine.Debug.Log("Adjust stand-in: event " + adjustEvent.eventToken + revenue);
		}

		public static void addSessionCallbackParameter(string key, string value)
		{
			sessionCallbackParameters[key] = value;
		}
	}
}
