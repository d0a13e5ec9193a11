// Stand-in for DavidFDev DevConsole: runs typed command lines against [DevConsoleCommand] methods and logs through UnityEngine.Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.InputSystem;

namespace DavidFDev.DevConsole
{
    public static class DevConsole
    {
        private static readonly Dictionary<string, MethodInfo> _commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<Assembly> _searchedAssemblies = new HashSet<Assembly>();

        public static event Action OnConsoleOpened;

        public static event Action OnConsoleClosed;

        /// <summary>
        /// Raised with each line the console writes (messages and errors).
        /// </summary>
        public static event Action<string> OnLine;

        public static bool IsOpen { get; private set; }

        public static Key? ToggleKey { get; private set; }

        public static void SetToggleKey(Key? toggleKey)
        {
            // The key is only stored: nothing in this stub reads input, so pressing it opens or
            // closes nothing, unlike DevConsole, which toggles its console window on that key.
            ToggleKey = toggleKey;
        }

        public static void OpenConsole()
        {
            if (!IsOpen)
            {
                // This only sets the flag and raises the event; the stub has no window, unlike
                // DevConsole, which shows its console interface when opened.
                IsOpen = true;
                OnConsoleOpened?.Invoke();
            }
        }

        public static void CloseConsole()
        {
            if (IsOpen)
            {
                IsOpen = false;
                OnConsoleClosed?.Invoke();
            }
        }

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
            OnLine?.Invoke(message?.ToString());
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
            OnLine?.Invoke(message?.ToString());
        }

        /// <summary>
        /// Runs a typed line: the first word names a command or one of its aliases, the rest are its
        /// arguments (double quotes group words). Surplus words go to a last string parameter.
        /// </summary>
        public static void RunCommand(string line)
        {
            List<string> words = Regex.Matches(line ?? "", "\"([^\"]*)\"|(\\S+)")
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
            if (words.Count == 0)
            {
                return;
            }
            FindCommands();
            if (!_commands.TryGetValue(words[0], out MethodInfo method))
            {
                LogError($"Unknown command \"{words[0]}\"");
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            List<string> arguments = words.Skip(1).ToList();
            if (arguments.Count > parameters.Length && parameters.Length > 0 && parameters[^1].ParameterType == typeof(string))
            {
                arguments[parameters.Length - 1] = string.Join(" ", arguments.Skip(parameters.Length - 1));
                arguments.RemoveRange(parameters.Length, arguments.Count - parameters.Length);
            }
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i < arguments.Count && TryConvert(arguments[i], parameters[i].ParameterType, out values[i]))
                {
                    continue;
                }
                if (i >= arguments.Count && parameters[i].HasDefaultValue)
                {
                    values[i] = parameters[i].DefaultValue;
                    continue;
                }
                LogError(Usage(method));
                return;
            }
            if (arguments.Count > parameters.Length)
            {
                LogError(Usage(method));
                return;
            }
            try
            {
                method.Invoke(null, values);
            }
            catch (TargetInvocationException exception)
            {
                UnityEngine.Debug.LogException(exception.InnerException);
                LogError($"Command \"{words[0]}\" failed: {exception.InnerException.Message}");
            }
        }

        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type.IsEnum)
                {
                    value = Enum.Parse(type, text, true);
                }
                else
                {
                    value = Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException)
            {
                return false;
            }
        }

        private static string Usage(MethodInfo method)
        {
            DevConsoleCommandAttribute command = method.GetCustomAttribute<DevConsoleCommandAttribute>();
            IEnumerable<string> parameters = method.GetParameters().Select((p, i) =>
                $"({p.ParameterType.Name}){p.Name}" + (i < command.ParameterHelpText.Length ? $" \"{command.ParameterHelpText[i]}\"" : ""));
            return $"Invalid arguments. Usage: {command.Name} {string.Join(" ", parameters)} ({command.HelpText})";
        }

        /// <summary>
        /// Collects the static command methods of the assemblies that reference this one, searching
        /// each once. The assemblies such an assembly references are loaded too, so the game's is
        /// found even before any of its types has been used.
        /// </summary>
        private static void FindCommands()
        {
            string stubsName = typeof(DevConsole).Assembly.GetName().Name;
            Queue<Assembly> assemblies = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (assemblies.Count > 0)
            {
                Assembly assembly = assemblies.Dequeue();
                if (assembly.IsDynamic || !_searchedAssemblies.Add(assembly)
                    || !assembly.GetReferencedAssemblies().Any(a => a.Name == stubsName))
                {
                    continue;
                }
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    try
                    {
                        assemblies.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception exception) when (exception is System.IO.FileNotFoundException || exception is BadImageFormatException)
                    {
                    }
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(t => t != null).ToArray();
                }
                foreach (MethodInfo method in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
                {
                    DevConsoleCommandAttribute command = method.GetCustomAttribute<DevConsoleCommandAttribute>();
                    if (command == null)
                    {
                        continue;
                    }
                    foreach (string name in command.Aliases.Prepend(command.Name))
                    {
                        _commands.TryAdd(name, method);
                    }
                }
            }
        }
    }
}
