/*
 * Kind of picture set; Content.Regular keeps only REGULAR sets.
 */
namespace DLC
{
    public enum PictureSetType
    {
        REGULAR,
        IMAGE_OF_THE_DAY,
        MY_IMAGES,
        SPECIAL_EVENT
    }
}
