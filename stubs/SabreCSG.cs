// Stand-in for SabreCSG's brush types, which the level data names for its geometry obstacles.
namespace Sabresaurus.SabreCSG
{
    public enum PrimitiveBrushType
    {
        Cube,
        Prism,
        Cylinder
    }
}
