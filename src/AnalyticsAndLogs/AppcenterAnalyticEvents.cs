/*
 * Sends App Center analytics events for page navigation and control taps, and reports handled
 * exceptions to App Center Crashes, each tagged with the device platform and idiom. One shared
 * instance records its creation time, so navigation and tap events can report the minutes elapsed
 * since then. Each method catches any failure while reporting and passes it to the app's error
 * handler with a common user message and the method's name, rather than throwing it to the caller.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using SELROZA.BendCalc.ErrorHandling;

namespace SELROZA.BendCalc.AnalyticsAndLogs
{
	public class AppcenterAnalyticEvents
	{
		/// <summary>
		/// Created eagerly, and the constructor is private, so every event measures elapsed time
		/// from the same start.
		/// </summary>
		public static AppcenterAnalyticEvents Instance { get; } = new AppcenterAnalyticEvents();

		private readonly DateTime initializationTimestamp;

		private AppcenterAnalyticEvents()
		{
			initializationTimestamp = DateTime.Now;
		}

		public void TrackNavigationToPage(string pageName)
		{
			try
			{
				// This is a local-time difference: 90 seconds after creation, TotalMinutes is 1.5,
				// which is sent as culture-formatted text.
				TimeSpan sinceInit = DateTime.Now.Subtract(initializationTimestamp);
				Analytics.TrackEvent("NavigationTo", new Dictionary<string, string>
				{
					{ "Page", pageName },
					{ "DeviceRuntimePlatform", Device.RuntimePlatform },
					{ "DeviceIdiom", Device.Idiom.ToString() },
					{ "MinutesFromAppInit", sinceInit.TotalMinutes.ToString() }
				});
			}
			catch (Exception e)
			{
				SELROZAErrorHandling.HandleException(e, true,
					SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError,
					"TrackNavigationToPage");
			}
		}

		public void TrackTapControl(View tappedView)
		{
			try
			{
				TimeSpan sinceInit = DateTime.Now.Subtract(initializationTimestamp);
				Analytics.TrackEvent("tapControl", new Dictionary<string, string>
				{
					{ "TappedElementType", tappedView.GetType().ToString() },
					{ "ElementName", tappedView.AutomationId },
					{ "DeviceRuntimePlatform", Device.RuntimePlatform },
					{ "DeviceIdiom", Device.Idiom.ToString() },
					{ "MinutesFromAppInit", sinceInit.TotalMinutes.ToString() }
				});
			}
			catch (Exception e)
			{
				SELROZAErrorHandling.HandleException(e, true,
					SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError,
					"TrackTapControl");
			}
		}

		public void LogExceptionEvent(string exceptionParentMethodIdentifier, Exception exception)
		{
			try
			{
				Crashes.TrackError(exception, new Dictionary<string, string>
				{
					{ "exceptionParentMethodIdentifier",  exceptionParentMethodIdentifier},
					{ "Message",  GetMessage(exception.Message)},
					{ "TimeStampUniversal",  DateTime.Now.ToUniversalTime().ToString()},
					{ "DeviceRuntimePlatform", Device.RuntimePlatform },
					{ "DeviceIdiom", Device.Idiom.ToString() }
				});
			}
			catch (Exception e)
			{
				SELROZAErrorHandling.HandleException(e, true,
					SELROZAErrorHandling.UserFriendlyErrorMessage.CommonError,
					"LogExceptionEvent");
			}
		}

		/// <summary>
		/// Messages are cut to their first 125 characters, so a 300-character message sends 125 and
		/// shorter ones are unchanged.
		/// </summary>
		private static string GetMessage(string exceptionMessage)
		{
			return exceptionMessage.Length <= 125
				? exceptionMessage
				: exceptionMessage.Substring(0, 125);
		}
	}
}
