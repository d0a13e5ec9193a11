// Stand-in for Unity Services Authentication: anonymous sign-in completes at once.
using System.Threading.Tasks;

namespace Unity.Services.Authentication
{
    public class AuthenticationService
    {
        public static AuthenticationService Instance { get; } = new AuthenticationService();

        public bool IsSignedIn { get; private set; }

        public Task SignInAnonymouslyAsync()
        {
            IsSignedIn = true;
            return Task.CompletedTask;
        }
    }
}
