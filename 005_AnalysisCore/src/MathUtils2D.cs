/*
 * Turns anchor fractions into offsets within a rectangle of a given size. The Position2D overload
 * maps one of nine named points, at 0, 0.5 or 1 on each axis, to its delta from the base anchor,
 * while the Vector2 overload subtracts the two anchors. Both then scale the delta by size,
 * component by component.
 */
using UnityEngine;

public class MathUtils2D{
    public static Vector2 AnchorConvert(Vector2 size, Vector2 baseAnchor, Position2D target)
    {
        Vector2 convert;
        switch (target)
        {
            case Position2D.DownLeft:
                convert = new Vector2(-baseAnchor.x, -baseAnchor.y);
                break;
            case Position2D.DownMiddle:
                convert = new Vector2(0.5f - baseAnchor.x, -baseAnchor.y);
                break;
            case Position2D.DownRight:
                convert = new Vector2(1 - baseAnchor.x, -baseAnchor.y);
                break;
            case Position2D.MiddleLeft:
                convert = new Vector2(-baseAnchor.x, 0.5f - baseAnchor.y);
                break;
            case Position2D.Middle:
                convert = new Vector2(0.5f - baseAnchor.x, 0.5f - baseAnchor.y);
                break;
            case Position2D.MiddleRight:
                convert = new Vector2(1 - baseAnchor.x, 0.5f - baseAnchor.y);
                break;
            case Position2D.UpLeft:
                convert = new Vector2(-baseAnchor.x, 1 - baseAnchor.y);
                break;
            case Position2D.UpMiddle:
                convert = new Vector2(0.5f - baseAnchor.x, 1 - baseAnchor.y);
                break;
            case Position2D.UpRight:
                convert = new Vector2(1 - baseAnchor.x, 1 - baseAnchor.y);
                break;
            // An unlisted value gives a zero delta, so the result is the base point itself.
            default:
                convert = new Vector2();
                break;
        }
        // Example: size (200, 100), base (0.5, 0.5) and UpRight give a delta of (0.5, 0.5) and a
        // result of (100, 50).
        return AnchorConvert(size, convert);
    }

    public static Vector2 AnchorConvert(Vector2 size, Vector2 baseAnchor, Vector2 targetAnchor)
    {
        Vector2 anchorDelta = new Vector2(targetAnchor.x - baseAnchor.x,
        targetAnchor.y - baseAnchor.y);
        return AnchorConvert(size, anchorDelta);
    }
    public static Vector2 AnchorConvert(Vector2 size, Vector2 convert)
    {
        return new Vector2(size.x * convert.x, size.y * convert.y);
    }

}
