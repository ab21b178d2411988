// Stand-in for the game client: prints the arguments it was started with (e.g. mtasa://127.0.0.1:22003) and ends.
class Client
{
    static void Main(string[] args)
    {
        System.Console.WriteLine(string.Join(" ", args));
    }
}
