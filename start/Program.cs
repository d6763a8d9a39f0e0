// The start: what the Unity player does at launch, on the stand-ins. Run: dotnet run --project start
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
