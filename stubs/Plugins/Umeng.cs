// Stand-in for the Umeng analytics SDK (Umeng.GA): nothing is sent; each call is logged.
using UnityEngine;

namespace Umeng
{
	public static class GA
	{
		public static void Buy(string item, int amount, double price)
		{
			Debug.Log("Umeng.GA.Buy(" + item + ", " + amount + ", " + price + ")");
		}

		public static void FinishLevel(string level)
		{
			Debug.Log("Umeng.GA.FinishLevel(" + level + ")");
		}
	}
}
