// Stand-in for FullSerializer: fsMemberSerialization, the name only.
namespace FullSerializer
{
    public enum fsMemberSerialization
    {
        OptIn
    }
}
