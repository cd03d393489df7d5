// Stand-in for the engine namespaces that files import but use no type from (UnityEngine.UI, .Assertions,
// .Networking, .Events, .EventSystems, .Audio): one internal marker each, so the using lines resolve.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
namespace UnityEngine.Events { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace UnityEngine.Audio { internal static class NamespaceMarker { } }
