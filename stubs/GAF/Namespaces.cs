// Stand-in for the GAF namespaces the game only names in using directives (GAF.Assets, GAF.Managers,
// GAF.Bundles, GAF.Carbon, GAFInternal.Utils, GAFInternal.Animation). They hold nothing.
namespace GAF.Assets { internal static class NamespaceMarker { } }
namespace GAF.Managers { internal static class NamespaceMarker { } }
namespace GAF.Bundles { internal static class NamespaceMarker { } }
namespace GAF.Carbon { internal static class NamespaceMarker { } }
namespace GAFInternal.Utils { internal static class NamespaceMarker { } }
namespace GAFInternal.Animation { internal static class NamespaceMarker { } }
