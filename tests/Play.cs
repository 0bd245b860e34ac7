using System;
using System.IO;

// Runs the start program on typed commands, in a save folder of the test's own.
static class Play
{
    public static string Run(string commands, string save = null, int seed = 1)
    {
        save ??= Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid().ToString("N"));
        StringWriter output = new StringWriter();
        Example.Program.Run(new[] { "--save", save, "--seed", seed.ToString() }, new StringReader(commands), output);
        return output.ToString();
    }
}
