// Stand-in for the RevMob ad service, not the real SDK: no ad is fetched or shown; the banner is a
// shown/hidden flag that the host prints.
using System.Collections.Generic;

public class RevMob
{
	public enum Test { DISABLED }

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName) { return new RevMob(); }
	public void SetTestingMode(Test mode) { }
	public RevMobBanner CreateBanner() { return RevMobBanner.created = new RevMobBanner(); }
}

public class RevMobBanner
{
	/// <summary>The last banner made, for the host to print.</summary>
	public static RevMobBanner created;
	public bool shown;
	public void Show() { shown = true; }
	public void Hide() { shown = false; }
}
