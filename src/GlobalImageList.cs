using System.Drawing;
using System.Windows.Forms;

namespace BelviRio
{
    /// <summary>
    /// State images of list rows, one for each combination of the three flags. The project has no
    /// icon files: the images are blank placeholders.
    /// </summary>
    static class GlobalImageList
    {
        private static ImageList _ImageList = new ImageList();

        static GlobalImageList()
        {
            for (int i = 0; i < 8; i++)
            {
                _ImageList.Images.Add(new Bitmap(16, 16));
            }
        }

        public static ImageList ImageList
        {
            get { return _ImageList; }
        }

        public static int GetStateImageListIndex(bool IsPredefined, bool IsVirtual, bool IsVirtuallyDeleted)
        {
            return (IsPredefined ? 1 : 0) | (IsVirtual ? 2 : 0) | (IsVirtuallyDeleted ? 4 : 0);
        }
    }
}
