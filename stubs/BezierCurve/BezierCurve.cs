// Stand-in of the bezier-curve asset component: the game only keeps references to it.
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
}
