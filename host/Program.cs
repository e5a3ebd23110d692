/*
 * Runs the game without a screen, from text commands. An optional first argument seeds Random, and
 * GameScene.Build makes the scene. Each input line is then handled and followed by a status line,
 * until input ends or the game quits.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then reads commands from standard input, feeds them in as the
/// player's input, runs frames and prints a status line after each command.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && int.TryParse(args[0], out var seed))
            UnityEngine.Random.InitState(seed);
        var scene = GameScene.Build();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Splitting on spaces with empty entries removed lets extra spaces pass; a blank line
            // gives the command "", which is reported as unknown.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var command = words.Length > 0 ? words[0] : "";
            var argument = words.Length > 1 ? words[1] : "";
            // Invariant parsing reads 0.5 the same way in every locale.
            var number = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var n);
            // The count is truncated, so frames 2.9 runs 2 frames; a quit stops the run early.
            if (command == "frames" && number && n >= 0)
                for (var i = 0; i < (int)n && !Application.hasQuit; i++)
                    Engine.Frame();
            else if (command == "click")
            {
                if (!GameScene.Click(argument))
                    Console.WriteLine("no active object named '" + argument + "'");
            }
            else if (command == "steer" && number)
                Input.horizontal = Math.Clamp(n, -1f, 1f);
            else if (command == "tilt" && number)
                Input.acceleration = new Vector3(n, 0, 0);
            else if (command != "status")
                Console.WriteLine(command == "frames" || command == "steer" || command == "tilt"
                    ? "bad number '" + argument + "'"
                    : "unknown command '" + line.Trim() + "' (frames N, click NAME, steer X, tilt X, status)");
            // Printed after every line, even after an error message.
            Console.WriteLine(scene.Status());
        }
    }
}
