// Stand-in for the engine's UnityEngine.SocialPlatforms namespace, which ManagerAmbulancia imports
// and does not otherwise use.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
