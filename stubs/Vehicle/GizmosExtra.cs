// Stand-in for the vehicle-physics package's GizmosExtra: editor drawing helpers; nothing is drawn here.
using UnityEngine;

public static class GizmosExtra
{
    public static void DrawWireCylinder(Vector3 pos, Vector3 dir, float radius, float height) { }
}
