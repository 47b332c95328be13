/*
 * Declares a dirty flag, plus a blob and its hash, for an object.
 */
namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
    public interface IExternalFileObject
    {
        bool IsDirty {get; set;}
        byte[] Blob { get; set; }
        byte[] BlobHash { get; set; }
    }

}
