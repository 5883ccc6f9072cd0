/*
 * Declares the Orientation enum with the values CW, CCW and Collinear.
 */
#region Using Directives

using Math2D=UnityEngine.Vector2;
using UnityEngine;
using QUADABEX;

#endregion

namespace Puppet2D_Poly2Tri {
	public enum Orientation { CW, CCW, Collinear }
}
