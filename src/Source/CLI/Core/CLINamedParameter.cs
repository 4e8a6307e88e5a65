namespace CLI.Core
{
    /// <summary>
    /// A key/value parameter of a command, given as -Name=value or -Alias=value
    /// </summary>
    public class CLINamedParameter
    {
        public CLINamedParameter(string name, string alias, string description)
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
