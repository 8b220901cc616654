/*
 * Declares an empty generic class that takes a type parameter T.
 */
namespace Welnetec.Utilities
{
    public class BundleDownloadReturnPack<T>
    {
    }
}
