// Stand-in for third-party namespaces that single files import but use nothing from (DOTween, a Json.NET helper, a
// network message library): the names keep those using lines valid.
namespace DG.Tweening { static class NamespaceAnchor { } }
namespace JsonDotNetHelper { static class NamespaceAnchor { } }
namespace JsonDotNetHelper.Object { static class NamespaceAnchor { } }
namespace JsonDotNetHelper.Model { static class NamespaceAnchor { } }
namespace Gsc.Network.NetMsg { static class NamespaceAnchor { } }
