// Stand-in for Unity Ads (ad service), not rebuilt here: no ad network. Nothing is ready until the
// host calls Initialize as the engine's services would at start; a shown ad is then a test ad that
// finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		internal static bool initialized;
		public static void Initialize(string gameId, bool testMode) { initialized = true; }
		public static bool IsReady(string placementId) { return initialized; }
		public static void Show(string placementId, ShowOptions options)
		{
			if (options.resultCallback != null) options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
