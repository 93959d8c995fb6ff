/*
 * Whether a set's picture files are in storage, as UpdateStatus sets it.
 */
namespace DLC
{
    public enum PictureSetStatus
    {
        NOT_DOWNLOADED,
        AVAILABLE
    }
}
