// Stand-in for Firebase (service not rebuilt): the default app; its dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class AppOptions { }

    public class FirebaseApp
    {
        public static readonly FirebaseApp DefaultInstance = new FirebaseApp("__FIRAPP_DEFAULT");

        FirebaseApp(string name) { Name = name; }

        public string Name { get; private set; }

        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }

        public static Task FixDependenciesAsync() { return Task.CompletedTask; }
    }
}
