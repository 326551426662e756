// Namespaces of the game and its maker that files import but that hold nothing used here.
namespace DataBuilder { }
namespace JsonHelper { }
namespace Pvm { }
namespace GameLogic { }
namespace SystemFramework { }
namespace JabberwockyQuest { }
namespace PriveLio.Localization { }
namespace PriveLio.Store.Discrete { }
namespace PriveLio.Thirdparty.Helper { }
namespace PriveLio.Utility { }
