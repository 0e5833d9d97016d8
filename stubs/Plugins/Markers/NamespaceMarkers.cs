// Stands in for namespaces the game names in `using` lines only: UnityEngine.UI (Unity's uGUI) and
// Parse (the Parse SDK). Nothing from them is used; one internal type each makes the namespace exist.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }

namespace Parse { internal static class NamespaceMarker { } }
