// The start: a console host that does the engine's remaining part. It builds the scenes in code, runs
// the frames and reads commands from standard input (see Host.Run).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Boot";
		string[] size = (args.Length > 1 ? args[1] : "1080x1920").Split('x');
		int width, height;
		if (size.Length != 2 || !int.TryParse(size[0], out width) || !int.TryParse(size[1], out height))
		{
			Console.Error.WriteLine("usage: dotnet run --project example [-- SCENE [WIDTHxHEIGHT]]");
			return 2;
		}
		Host.Start(scene, width, height);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Host.Run(line)) return 0;
		}
		Host.Run("quit");
		return 0;
	}
}
