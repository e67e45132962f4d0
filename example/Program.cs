// The start: loads the saved PlayerPrefs, loads the main scene and runs the frames, reading one
// command a line from standard input. "--lan" reports the network as a local area network.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (Array.IndexOf(args, "--lan") >= 0) Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayerPrefs.Load();
		Host host = new Host(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!host.Run(line)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("[Exception] " + e);
			}
		}
		PlayerPrefs.Save();
	}
}
