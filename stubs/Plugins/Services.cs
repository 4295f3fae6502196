// Stand-ins for the online services: TapjoyPlugin (the virtual-currency service: a balance kept for the
// run, 0 on a new device, reported back by TapPointsLoaded to the object named TapjoyController),
// GoogleAnalyticsController (prints each event) and AdController (the ad network: prints that its offer
// wall would open). None of the services is rebuilt.
using UnityEngine;

public static class TapjoyPlugin
{
	internal static int balance;

	public static void GetTapPoints() { Report("get"); }
	public static void AwardTapPoints(int amount) { balance += amount; Report("award " + amount); }
	public static void SpendTapPoints(int amount)
	{
		if (amount > balance) { Engine.Print("tap points: spend " + amount + " refused, balance " + balance); return; }
		balance -= amount;
		Report("spend " + amount);
	}
	static void Report(string what)
	{
		Engine.Print("tap points: " + what + ", balance " + balance);
		GameObject listener = GameObject.Find("TapjoyController");
		if (listener != null) listener.SendMessage("TapPointsLoaded", balance);
	}
}

public class GoogleAnalyticsController : MonoBehaviour
{
	public void TrackEvent(string category, string action, string label, int value)
	{
		Engine.Print("analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}

public class AdController : MonoBehaviour
{
	public void loadGF()
	{
		Engine.Print("ads: the offer wall would open");
	}
}
