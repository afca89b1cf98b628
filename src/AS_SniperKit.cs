/// <summary>
/// Holds one static AS_Environment reference reachable from anywhere in the program.
/// </summary>
public static class AS_SniperKit
{
	public static AS_Environment Environment;	
}
