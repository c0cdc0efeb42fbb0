/*
 * Numbers the sign-in providers and defines the shapes of login data. Each static helper resolves
 * ISQLite from DependencyService on every call and forwards to it, so the platform must register
 * an implementation first. Insert and update take no arguments, so what gets written is up to that
 * implementation. Login holds no password; UserLoginInfo adds the password and provider.
 */
namespace GemstoneExplorer.Models
{
    public enum AuthPlatform
    {
        Gmail = 1,
        Facebook = 2,
        Email = 3
    }
}

namespace GemstoneExplorer.Models
{
    /// <summary>The signed-in member (table UserLoginDetails), kept through the platform's ISQLite.</summary>
    public class LoginModel
    {
        public class Login
        {
            public string Name { get; set; }
            public string EmailId { get; set; }
            public bool Active { get; set; }
        }

        public static Login GetUserLoginInfo()
        {
            // DependencyService.Get returns null when nothing is registered, so this call then
            // throws.
            return Xamarin.Forms.DependencyService.Get<Interfaces.ISQLite>().GetUserLoginInfo();
        }

        public static int InsertUserLoginInfo()
        {
            return Xamarin.Forms.DependencyService.Get<Interfaces.ISQLite>().InsertUserLoginInfo();
        }

        public static int UpdateUserLoginInfo()
        {
            return Xamarin.Forms.DependencyService.Get<Interfaces.ISQLite>().UpdateUserLoginInfo();
        }
    }

    public class UserLoginInfoModel
    {
        public class UserLoginInfo
        {
            public string Name { get; set; }
            public string EmailId { get; set; }
            public string Password { get; set; }
            public AuthPlatform Platform { get; set; }
        }
    }
}
