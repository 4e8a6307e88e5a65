namespace CLI.Core
{
    /// <summary>
    /// An on/off switch of a command, given as -Name or -Alias
    /// </summary>
    public class CLIFlag
    {
        public CLIFlag(string name, string alias, string description)
        {
            Name = name;
            Alias = alias;
            Description = description;
        }

        public string Name { get; private set; }

        public string Alias { get; private set; }

        public string Description { get; private set; }
    }
}
