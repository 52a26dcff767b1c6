// The start: dotnet run --project example -- [CAR] [LEVEL], then one command a line on standard input.
using System;

var host = new Host(args.Length > 0 ? int.Parse(args[0]) : 1, args.Length > 1 ? int.Parse(args[1]) : 1);
for (string line; (line = Console.ReadLine()) != null;)
{
    host.Run(line);
}
