// Stand-in for the Unity engine: Social (the platform's signed-in local user) and UnityEngine.SocialPlatforms.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { string id { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser { public string id { get { return "local"; } } }
        public static SocialPlatforms.ILocalUser localUser { get { return new LocalUser(); } }
    }
}
