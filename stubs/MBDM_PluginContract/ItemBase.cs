// Stand-in for the host program's object model: the base of the objects an import plug-in hands
// to the host. The real host is not part of this repository.
namespace MBOClassRepresentation
{
    public abstract class ItemBase
    {
    }
}
