using System;
using UnityEngine;

/// <summary>
/// Starts the game as the player does: the first scene, then one command a line from stdin (see
/// the README) until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            host.Run(line);
        }
    }
}
