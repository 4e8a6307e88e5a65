namespace CLI.Core
{
    /// <summary>
    /// A positional parameter of a command
    /// </summary>
    public class CLIUnnamedParameter
    {
        public CLIUnnamedParameter(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }
    }
}
