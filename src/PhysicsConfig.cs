/*
 * Global static movement tuning; the three gravities are negative, with underwater and space
 * gravity weaker than normal.
 */
using UnityEngine;

public class PhysicsConfig : MonoBehaviour {
	public static float gravity = -5;
	public static float underWaterGravity = -3.5F;
	public static float spaceGravity = -2.5F;
	public static float maxFallSpeed = 20;
	public static float jumpForce = 3;
	public static float horizontalSpeed = 0.35F;
	public static float verticalSpeed = 0.3F;
}
