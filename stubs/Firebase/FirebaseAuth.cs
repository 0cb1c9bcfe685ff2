// Stand-in for Firebase Auth (service not rebuilt): anonymous sign-in on this machine with a generated user id.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public interface IUserInfo
    {
        string DisplayName { get; }
        string Email { get; }
        Uri PhotoUrl { get; }
        string ProviderId { get; }
        string UserId { get; }
    }

    public class FirebaseUser : IUserInfo
    {
        string token = NewToken();

        internal FirebaseUser(string id) { UserId = id; }

        public string UserId { get; private set; }
        public string DisplayName { get { return ""; } }
        public string Email { get { return ""; } }
        public Uri PhotoUrl { get { return null; } }
        public string ProviderId { get { return "firebase"; } }
        public bool IsAnonymous { get { return true; } }
        public bool IsEmailVerified { get { return false; } }
        public IEnumerable<IUserInfo> ProviderData { get { return new IUserInfo[0]; } }

        public Task ReloadAsync() { return Task.CompletedTask; }

        public Task<string> TokenAsync(bool forceRefresh)
        {
            // A forced refresh swaps the token but raises no IdTokenChanged, unlike Firebase.
            if (forceRefresh) token = NewToken();
            return Task.FromResult(token);
        }

        static string NewToken() { return Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"); }
    }

    public class FirebaseAuth
    {
        public static readonly FirebaseAuth DefaultInstance = new FirebaseAuth();

        public event EventHandler StateChanged;
        public event EventHandler IdTokenChanged;

        public FirebaseApp App { get { return FirebaseApp.DefaultInstance; } }
        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            if (CurrentUser == null)
            {
                // The user lives in memory only, so each run gets a new id, unlike Firebase, which
                // keeps it across launches.
                CurrentUser = new FirebaseUser(Guid.NewGuid().ToString("N"));
                Changed();
            }
            return Task.FromResult(CurrentUser);
        }

        public void SignOut()
        {
            if (CurrentUser == null) return;
            CurrentUser = null;
            Changed();
        }

        void Changed()
        {
            if (StateChanged != null) StateChanged(this, EventArgs.Empty);
            if (IdTokenChanged != null) IdTokenChanged(this, EventArgs.Empty);
        }
    }
}
