// Stand-in for namespaces the scripts name only in `using` lines (DoozyUI, Tacticsoft TableView, JsonFx, Unity's EventSystems and SocialPlatforms); compiled into the scripts' assembly.
namespace DoozyUI { }
namespace Tacticsoft { }
namespace JsonFx.Json { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.SocialPlatforms { }
