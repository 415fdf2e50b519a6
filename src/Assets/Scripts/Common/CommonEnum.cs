/*
 * Groups three small enums: axes, four directions, and the collider kinds that
 * AutoRotate.setColliderType switches on.
 */
using UnityEngine;

public class CommonEnum
{
    public enum Axis
    {
        X = 0,
        Y = 1,
        Z = 2,
    }
    public enum DIR
    {
        UP = 0,
        DOWN = 1,
        LEFT = 2,
        RIGHT = 3,
    }

    public enum ColliderType
    {
        Box = 0,
        Sphere = 1,
        Capsule = 2,
        Mesh = 3,
        Wheel = 4,
        Terrain = 5,
    }
}
