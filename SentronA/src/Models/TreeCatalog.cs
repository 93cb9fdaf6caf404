/*
 * Provides a fixed, indexable list of two tree pages, each pointing to a drawable resource by ID.
 */
namespace SentronA.Models
{
    public class TreePage
    {
        public int ImageID { get; set; }
    }

    public class TreeCatalog
    {
        private readonly TreePage[] treePages;

        public TreeCatalog()
        {
            // Every catalog shares the one static array, and an index outside 0 to NumTrees - 1
            // makes the indexer throw IndexOutOfRangeException.
            treePages = treeBuiltInCatalog;
        }

        public TreePage this[int i]
        {
            get { return treePages[i]; }
        }

        public int NumTrees
        {
            get { return treePages.Length; }
        }

        private static TreePage[] treeBuiltInCatalog =
        {
            new TreePage { ImageID = Resource.Drawable.tree_page_1 },
            new TreePage { ImageID = Resource.Drawable.tree_page_2 }
        };
    }
}
