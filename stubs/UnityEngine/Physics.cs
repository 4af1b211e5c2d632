// TEMPORARY placeholder; being replaced by the physics stand-in.
namespace UnityEngine { public static class Physics2D { public static Vector2 gravity { get; set; } internal static void Step(float dt) { } } }
