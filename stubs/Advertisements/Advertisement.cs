// Stands in for the ad network: a load makes an ad ready at once; showing it plays it to its end,
// reports it finished and uses it up until the next load.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool ready;

		public static void Load()
		{
			ready = true;
		}

		public static bool IsReady()
		{
			return ready;
		}

		public static void Show(Action<bool> finished)
		{
			ready = false;
			finished(true);
		}
	}
}
