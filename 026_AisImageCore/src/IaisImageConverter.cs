/*
 * Declares a contract for turning image bytes into a preview of a given width.
 */
namespace AisImageCore
{
    public interface IaisImageConverter
    {
        byte[] PackImageToPreview(byte[] source, int Width);
    }
}
