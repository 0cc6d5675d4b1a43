/*
 * Holds one pending deep-link URL, taken from an Android intent or a string, and lets callers
 * claim it once by matching a key. CrossDeepLink lazily creates one shared DeepLinkService behind
 * Current. SetDeepLink stores a request, and GetAndConsumeDeepLink hands it out and clears it, so
 * each stored link reaches at most one matching caller.
 */
using System;

namespace Fenmenix.Plugin.DeepLink {
	public static class CrossDeepLink {
		public static IDeepLinkService Current {
			get {
				var ret = implementation.Value;
				if (ret == null) {
					throw NotImplementedInReferenceAssembly();
				}
				return ret;
			}
		}

		static IDeepLinkService CreateDeepLinkService() {
			return new DeepLinkService();
		}

		internal static Exception NotImplementedInReferenceAssembly() {
			return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the Fenmenix.Plugin.Notifications NuGet package from your main application project in order to reference the platform-specific implementation.");
		}

		/// <summary>
		/// PublicationOnly lets racing threads each run the factory, but every caller gets the
		/// first value published.
		/// </summary>
		static Lazy<IDeepLinkService> implementation = new Lazy<IDeepLinkService>(() => CreateDeepLinkService(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
	}

	public class DeepLinkRequest {
		public string Url { get; set; }

		public bool Contains(string key) {
			if (string.IsNullOrEmpty(Url) || string.IsNullOrEmpty(key)) {
				return false;
			}
			return Url.Contains(key);
		}
	}

	public class DeepLinkService : IDeepLinkService {
		public DeepLinkRequest DeepLinkRequest { get; internal set; }

		/// <summary>
		/// On a match the stored request is cleared, so a second call with the same key returns
		/// false. alwaysConsume also discards a link that doesn't match.
		/// </summary>
		public bool GetAndConsumeDeepLink(string key, out DeepLinkRequest request, bool alwaysConsume = false) {
			if (DeepLinkRequest != null && DeepLinkRequest.Contains(key)) {
				request = DeepLinkRequest;
				DeepLinkRequest = null;
				return true;
			}
			if (alwaysConsume) {
				DeepLinkRequest = null;
			}
			request = null;
			return false;
		}

		public DeepLinkRequest SetDeepLink(Android.Content.Intent currentIntent) {
			if (currentIntent == null) {
				return null;
			}
			var u = currentIntent.Data;
			if (u == null) {
				return null;
			}
			return SetDeepLink(u.ToString());
		}

		/// <summary>
		/// A null or empty URL leaves any earlier request in place. Any other URL replaces it.
		/// </summary>
		public DeepLinkRequest SetDeepLink(string url) {
			if (string.IsNullOrEmpty(url)) {
				return null;
			}
			var d = new DeepLinkRequest() { Url = url };
			DeepLinkRequest = d;
			return DeepLinkRequest;
		}
	}

	public interface IDeepLinkService {
		DeepLinkRequest DeepLinkRequest { get; }
		bool GetAndConsumeDeepLink(string key, out DeepLinkRequest request, bool alwaysConsume);
	}
}
