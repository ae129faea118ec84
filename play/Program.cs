// The start: plays the engine's part in a console. Each line typed (or piped in) is the player's input.
using System;

namespace Play
{
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("Type: press KEY | hold KEY SECONDS | click NAME | type NAME TEXT | set NAME VALUE | drag NAME SECONDS | look NAME | wait SECONDS | quit");
            Host.Output = Console.Out;
            Host.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Host.Run(line))
                {
                    break;
                }
            }
        }
    }
}
