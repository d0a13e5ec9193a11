// Stand-in for DavidFDev DevConsole: marks a static method as a console command with its name, aliases and help.
using System;

namespace DavidFDev.DevConsole
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DevConsoleCommandAttribute : Attribute
    {
        /// <param name="aliases">Further names, separated by commas.</param>
        public DevConsoleCommandAttribute(string name, string aliases, string helpText, params string[] parameterHelpText)
        {
            Name = name;
            Aliases = aliases.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            HelpText = helpText;
            ParameterHelpText = parameterHelpText;
        }

        public string Name { get; }

        public string[] Aliases { get; }

        public string HelpText { get; }

        public string[] ParameterHelpText { get; }
    }
}
