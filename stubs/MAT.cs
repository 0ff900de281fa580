// Stands in for the MAT (Mobile App Tracking) install-tracking SDK. Here it prints its calls.
using UnityEngine;

namespace MATSDK
{
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey)
		{
			Debug.Log("[MAT] Init " + advertiserId);
		}

		public static void MeasureSession()
		{
			Debug.Log("[MAT] MeasureSession");
		}
	}
}
