// Plain stand-ins for the two analytics plugins: they print each event that would be sent.
// Written from the game's calls.
using System;

public static class GA
{
	public static class SettingsGA
	{
		public static readonly string Build = "1.0";
	}

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName, float value)
			{
				Console.WriteLine("[analytics] {0} {1}", eventName, value);
			}
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Console.WriteLine("[analytics] {0} {1} {2}", eventName, amount, currency);
			}
		}
	}
}

public class AndroidGoogleAnalytics
{
	public static readonly AndroidGoogleAnalytics Instance = new AndroidGoogleAnalytics();

	public void StartTracking() { Console.WriteLine("[analytics] tracking started"); }

	public void CreateTransaction(string transactionId, string affiliation, float revenue, float tax, float shipping, string currency)
	{
		Console.WriteLine("[analytics] transaction {0} {1} {2:0.00} {3}", transactionId, affiliation, revenue, currency);
	}

	public void CreateItem(string transactionId, string name, string sku, string category, float price, int quantity, string currency)
	{
		Console.WriteLine("[analytics] item {0} {1} {2:0.00} {3}", name, sku, price, currency);
	}
}
