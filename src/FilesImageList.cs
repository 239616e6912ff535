using System.Drawing;
using System.Windows.Forms;

namespace BelviRio
{
    /// <summary>
    /// Folder images of the tree, one for each combination of the folder's four flags. The project
    /// has no icon files: the images are blank placeholders.
    /// </summary>
    class FilesImageList
    {
        private ImageList _ImageList = new ImageList();

        public FilesImageList()
        {
            for (int i = 0; i < 16; i++)
            {
                _ImageList.Images.Add(new Bitmap(16, 16));
            }
        }

        public ImageList ImageList
        {
            get { return _ImageList; }
        }

        public int GetFolderImageIndex(bool IsPredefined, bool IsExpanded, bool IsVirtual, bool IsVirtuallyDeleted)
        {
            return (IsPredefined ? 1 : 0) | (IsExpanded ? 2 : 0) | (IsVirtual ? 4 : 0) | (IsVirtuallyDeleted ? 8 : 0);
        }
    }
}
