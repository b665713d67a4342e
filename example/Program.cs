using System;

/// <summary>
/// Starts the game: dotnet run --project example [-- SCENE] loads SCENE (default Level), then runs one
/// command a line from standard input and prints the screen after each, until the input ends or
/// the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var session = new Session(args.Length > 0 ? args[0] : "Level");
        Console.Write(session.Screen());
        string line;
        while (!session.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            try
            {
                session.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + e.Message);
            }
            Console.Write(session.Screen());
        }
    }
}
