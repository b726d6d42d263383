/*
 * Enumerates the kinds of binary content: document, image or other.
 */
namespace Ais7Database.Drivers
{
    #region enums
    public enum ais7BinaryDataType { Document = 0x00, Image = 0x01, Other = 0x02 };
    #endregion
}
