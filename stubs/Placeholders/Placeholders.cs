// Stand-ins for namespaces the scripts import but do not use: Spine, Spine.Unity, Spine.Unity.Examples, ChartAndGraph, EasyMobile.
namespace Spine
{
    /// <summary>Keeps the namespace Spine present.</summary>
    public class SpinePlaceholder
    {
    }
}

namespace Spine.Unity
{
    /// <summary>Keeps the namespace Spine.Unity present.</summary>
    public class SpineUnityPlaceholder
    {
    }
}

namespace Spine.Unity.Examples
{
    /// <summary>Keeps the namespace Spine.Unity.Examples present.</summary>
    public class SpineUnityExamplesPlaceholder
    {
    }
}

namespace ChartAndGraph
{
    /// <summary>Keeps the namespace ChartAndGraph present.</summary>
    public class ChartAndGraphPlaceholder
    {
    }
}

namespace EasyMobile
{
    /// <summary>Keeps the namespace EasyMobile present.</summary>
    public class EasyMobilePlaceholder
    {
    }
}
