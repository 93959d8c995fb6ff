// Own namespaces that src names in `using` lines only (empty namespaces must be in this assembly).
namespace Assets.Scripts.App { }
namespace Assets.Scripts.Data { }
namespace Assets.Scripts.Extensions { }
namespace Assets.Scripts.Popup { }
namespace Assets.Scripts.Resources { }
namespace Assets.Scripts.Utils { }
namespace Assets.Scripts.Video { }
namespace Assets.Scripts.Shared.Engine { }
namespace Assets.Scripts.Shared.Loading { }
namespace Assets.Scripts.Shared.Events.Achievement { }
namespace DLC.Server { }
namespace DLC.Command { }
namespace Game.Advertisements { }
namespace ServicesIntegration { }
namespace SavedGames.CloudOperation { }
namespace SavedGames.Sync { }
