/*
 * Two running modes; Production is 0, the default for unset fields.
 */
namespace QuariRen.Stick
{
    public enum RunningMode
    {
        Production,
        StageBuilding
    }
}
