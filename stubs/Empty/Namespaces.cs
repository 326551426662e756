// Stand-in for outside packages that files only import (DOTween, I2 Localization, Reorderable List,
// Mobile Touch Camera): nothing from them is used, so each is an empty namespace.
namespace DG.Tweening { }
namespace I2.Loc { }
namespace SubjectNerd.Utilities { }
namespace BitBenderGames { }
