/*
 * Defines the spline modes and the Bezier control point modes as plain enums numbered by order.
 */
using UnityEngine;

namespace PlaygroundSplines
{
    public enum SplineMode{
        
        Vector3,
        Transform
        
    }

    public enum BezierControlPointMode {
        Aligned,
        Mirrored,
        Free
    }
    
}
