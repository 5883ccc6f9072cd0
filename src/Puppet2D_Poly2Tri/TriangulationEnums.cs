/*
 * Declares two enums: three triangulation modes numbered 0 to 2 by order, and an algorithm enum
 * whose only member is DTSweep.
 */
#region Using Directives

using UnityEngine;
using Color32=UnityEngine.Color32;
using Quaternion=UnityEngine.Quaternion;
using Transform=UnityEngine.Transform;
using Vector2=UnityEngine.Vector2;
using Vector3=UnityEngine.Vector3;
using Vector4=UnityEngine.Vector4;
using QUADABEX;

#endregion

namespace Puppet2D_Poly2Tri {
	public enum TriangulationMode { Unconstrained, Constrained, Polygon };

	public enum TriangulationAlgorithm { DTSweep }
}
