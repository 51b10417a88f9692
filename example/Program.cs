using System;

/// <summary>Starts the game in the console: one command a line, end of input quits.</summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        GameConsole.Open(Environment.TickCount);
        Console.WriteLine(GameConsole.Help);
        while (true)
        {
            Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null) { Console.WriteLine(); GameConsole.Quit(); return; }
            if (!GameConsole.Run(line.Trim())) return;
        }
    }
}
