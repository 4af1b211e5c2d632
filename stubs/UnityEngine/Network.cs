// TEMPORARY placeholder; being replaced by the networking stand-in.
namespace UnityEngine { public static class Network { internal static void Reset() { } } }
