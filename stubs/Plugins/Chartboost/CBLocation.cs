// Stand-in for the Chartboost plug-in: CBLocation, the named places an advert can be shown at.
public class CBLocation
{
	public static readonly CBLocation MainMenu = new CBLocation("Main Menu");
	public static readonly CBLocation Quests = new CBLocation("Quests");

	readonly string name;

	CBLocation(string name)
	{
		this.name = name;
	}

	public override string ToString()
	{
		return name;
	}
}
