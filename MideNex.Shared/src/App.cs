/*
 * Relays download start and end notifications through two static events that live for the whole
 * process. Any code can call OnDownloadStarted or OnDownloadEnded, and each subscribed handler
 * receives the same sender and arguments.
 */
using System;
using MideNex.Shared.Helpers;
using Fenmenix.Plugin.Helpers.NetworkConnection;
using MideNex.Shared.Extensions;

namespace MideNex.Shared
{
	public static class App
	{
		public static event DownloadStartedEventHandler DownloadStarted = null;
		public static event DownloadEndedEventHandler DownloadEnded = null;

		public static void OnDownloadStarted(object sender, EventArgs e)
		{
			// The null check keeps a raise with no subscribers from throwing.
			if (DownloadStarted != null)
				DownloadStarted(sender, e);
		}

		public static void OnDownloadEnded(object sender, EventArgs e)
		{
			if (DownloadEnded != null)
				DownloadEnded(sender, e);
		}
	}
}
