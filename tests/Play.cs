using System;
using System.IO;

// Runs the start program on typed commands, in a save folder of the test's own.
static class Play
{
    public static string Run(string commands, string save = null, int seed = 1)
    {
        StringWriter output = new StringWriter();
        Example.Program.Run(Args(save, seed), new StringReader(commands), output);
        return output.ToString();
    }

    // Starts the game and carries out the commands without quitting, so a test can go on.
    public static string Start(string commands, string save = null, int seed = 1)
    {
        Example.Program.Start(Args(save, seed));
        return Do(commands);
    }

    // The hero of the game now running.
    public static Unit Hero => PlayerUnit.Instance.AllyParty.PlayerUnit;

    public static string Do(string commands)
    {
        StringWriter output = new StringWriter();
        foreach (string line in commands.Split('\n')) Example.Program.Execute(line, output);
        return output.ToString();
    }

    static string[] Args(string save, int seed)
    {
        save ??= Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid().ToString("N"));
        return new[] { "--save", save, "--seed", seed.ToString() };
    }
}
