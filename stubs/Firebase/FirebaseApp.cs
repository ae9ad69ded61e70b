// Stand-in of the Firebase SDK (no network): its dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseApp
    {
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        public static Task FixDependenciesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
