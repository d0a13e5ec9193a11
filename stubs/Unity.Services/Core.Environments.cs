// Stand-in for Unity Services Core: the option that names the environment to initialise in.
using Unity.Services.Core;

namespace Unity.Services.Core.Environments
{
    public static class EnvironmentsOptionsExtensions
    {
        public static InitializationOptions SetEnvironmentName(this InitializationOptions self, string environmentName)
        {
            self.EnvironmentName = environmentName;
            return self;
        }
    }
}
