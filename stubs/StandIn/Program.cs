// A plain stand-in for the launcher and the game, which are other programs that this repo does
// not hold. It is copied under both of their names and prints its own name and its arguments.
using System;
namespace StandIn
{
    internal static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine(AppDomain.CurrentDomain.FriendlyName + " started: " + string.Join(" ", args));
        }
    }
}
