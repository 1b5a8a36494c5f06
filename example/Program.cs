/*
 * Reads lines to the end of input, plays each valid one for its frame count with its words held,
 * then prints the level's status.
 */
using System;
using System.Linq;

// Plays the level from typed lines: "<frames> [held ...]", then prints its status.
Level level = new Level();
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Bad lines print usage and play nothing; an @ word needs exactly two numbers, so "@3" is
    // refused.
    if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 0 || words.Skip(1).Any(w => w.StartsWith("@") && w.Substring(1).Split(',').Count(n => float.TryParse(n, out _)) != 2))
    {
        Console.WriteLine("expected: <frames> [held ...], held being keys (a d w leftArrow rightArrow upArrow downArrow rightCtrl), mouse0, mouse1 or @x,y");
        continue;
    }
    level.Play(frames, words.Skip(1).ToArray());
    Console.WriteLine(level.Status());
}
