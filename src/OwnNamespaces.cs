// Own namespaces that src names in `using` lines only (empty namespaces must be in this assembly).
namespace Assets.Scripts.Extensions { }
namespace Assets.Scripts.Utils { }
namespace Assets.Scripts.Video { }
namespace Assets.Scripts.Shared.Loading { }
namespace Assets.Scripts.Shared.Events.Achievement { }
namespace DLC.Server { }
namespace DLC.Command { }
namespace Game.Advertisements { }
namespace ServicesIntegration { }
