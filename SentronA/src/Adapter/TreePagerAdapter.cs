/*
 * Pages a ViewPager through the trees of a TreeCatalog, with one ImageView per position showing
 * that tree's image resource. The page object returned by InstantiateItem is the view itself,
 * which IsViewFromObject and DestroyItem rely on.
 */
namespace SentronA.Adapter
{
    using System;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using AndroidX.ViewPager.Widget;
    using SentronA.Models;
    using Object = Java.Lang.Object;

    public class TreePagerAdapter : PagerAdapter
    {
        private readonly Context context;
        private readonly TreeCatalog treeCatalog;

        public TreePagerAdapter(Context context, TreeCatalog treeCatalog)
        {
            this.context = context;
            this.treeCatalog = treeCatalog;
        }

        public override int Count
        {
            get
            {
                return treeCatalog.NumTrees;
            }
        }

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            var image = new ImageView(context);
            // position runs from 0 to NumTrees - 1, matching Count.
            image.SetImageResource(treeCatalog[position].ImageID);
            container.JavaCast<ViewPager>().AddView(image);
            return image;
        }

        public override void DestroyItem(ViewGroup container, int position, Object view)
        {
            container.JavaCast<ViewPager>().RemoveView(view as View);
        }

        public override bool IsViewFromObject(View view, Object obj)
        {
            // Reference comparison works because InstantiateItem returns the same ImageView it
            // added.
            return view == obj;
        }
    }
}
