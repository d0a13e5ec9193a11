// Stand-in for Unity Services Core: initialisation completes at once, with the options it is given.
using System;
using System.Threading.Tasks;

namespace Unity.Services.Core
{
    public static class UnityServices
    {
        public static Task InitializeAsync()
        {
            return InitializeAsync(new InitializationOptions());
        }

        public static Task InitializeAsync(InitializationOptions options)
        {
            return Task.CompletedTask;
        }
    }

    public class InitializationOptions
    {
        internal string EnvironmentName { get; set; }
    }

    public class ServicesInitializationException : Exception
    {
        public ServicesInitializationException(string message) : base(message)
        {
        }
    }
}
