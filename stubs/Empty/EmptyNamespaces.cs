// Stand-in for packages the game names only in `using` lines (KEngine, MN.MultiPagePanel, Stores, Stores.Playfab, UnityEngine.Purchasing): a placeholder type per namespace.
namespace KEngine
{
    internal class Placeholder
    {
    }
}

namespace MN.MultiPagePanel
{
    internal class Placeholder
    {
    }
}

namespace Stores
{
    internal class Placeholder
    {
    }
}

namespace Stores.Playfab
{
    internal class Placeholder
    {
    }
}

namespace UnityEngine.Purchasing
{
    internal class Placeholder
    {
    }
}
