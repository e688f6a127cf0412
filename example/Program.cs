// The start: scene 0 on the Unity stand-in, driven by commands read from standard input, one a line.
// Usage: dotnet run --project example -- DATA_FOLDER < commands
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Launch(args[0]);
        Host.Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                object result = Host.Command(line);
                if (result != null)
                {
                    Console.WriteLine("= " + result);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Host.Print();
        }
    }
}
