/*
 * Names the game's code uses without a declaration of its own: the sub-namespaces of
 * CoinRush.Utilities that CoinParticles, LevelInterfaceManager and LevelLayoutManager name short
 * (a `using` line imports types only, never namespaces), and namespaces that `using` lines name
 * and that hold no type.
 */
global using GameUtilities = CoinRush.Utilities.GameUtilities;
global using TestUtilities = CoinRush.Utilities.TestUtilities;

namespace CoinRush.CoinRush.Components { }
namespace HyperCasual.Gameplay { }
namespace HyperCasual.Player { }
namespace HyperCasual.Runtime { }
namespace Initializable { }
