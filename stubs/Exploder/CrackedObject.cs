// Stand-in for Exploder's CrackedObject (Exploder): an empty type, as src/Exploder/FractureGrid.cs only keeps a reference.
namespace Exploder
{
    public class CrackedObject
    {
    }
}
