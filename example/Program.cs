/// <summary>
/// The start: the host's part of the game. It builds the scenes, runs the player loop and turns
/// typed lines into a player's input (see README.md).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Run();
    }
}
