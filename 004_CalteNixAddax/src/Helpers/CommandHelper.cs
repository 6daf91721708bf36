/*
 * Keeps commands in one static table, keyed by name and shared by the whole process.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;

namespace CalteNix.Addax.Helpers
{
    public static class CommandHelper
    {
        private static Dictionary<string, ICommand> commandDictionary = new Dictionary<string, ICommand>();

        public static void RegisterCommand(string commandName, ICommand command)
        {
            // Registering a name that already exists replaces the earlier command instead of
            // failing.
            if (commandDictionary.ContainsKey(commandName))
                commandDictionary.Remove(commandName);

            commandDictionary.Add(commandName, command);
        }

        public static ICommand GetCommand(string commandName)
        {
            // Asking for a name that was never registered throws KeyNotFoundException from the
            // dictionary indexer.
            return commandDictionary[commandName];
        }
    }
}
