/*
 * Extension helpers for Unity transforms and vectors. The Set methods overwrite one component of a
 * transform's world position or local rotation in place. The vector methods return new values with
 * one axis replaced, negated, dropped or filled in.
 */
using UnityEngine;

public static class TransformExtensions {
    public static void SetPosY(this Transform trans, float posY)
    {
        trans.position = new Vector3(trans.position.x, posY, trans.position.z);
    }

    public static void SetPosX(this Transform trans, float posX)
    {
        trans.position = new Vector3(posX, trans.position.y, trans.position.z);
    }

    public static void SetPosZ(this Transform trans, float posZ)
    {
        trans.position = new Vector3(trans.position.x, trans.position.y, posZ);
    }

    /// <summary>
    /// Writes local Euler angles, whereas the SetPos methods write world position.
    /// </summary>
    public static void SetRotY(this Transform trans, float rotY)
    {
        trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, rotY, trans.localEulerAngles.z);
    }

    public static Vector2 Get2DVec(this Vector3 vec) {
        return new Vector2(vec.x, vec.y);
    }

    /// <summary>
    /// Z is always set to -0.1, whatever the input.
    /// </summary>
    public static Vector3 ToVec3(this Vector2 vec) {
        return new Vector3(vec.x, vec.y, -0.1f);
    }

    public static Vector3 ReplaceX(this Vector3 vec, float val) {
        return new Vector3 (val, vec.y, vec.z);
    }

    public static Vector3 InvertX(this Vector3 vec) {
        return new Vector3 (-vec.x, vec.y, vec.z);
    }

    public static Vector3 ReplaceZ(this Vector3 vec, float val) {
        return new Vector3 (vec.x, vec.y, val);
    }
}
