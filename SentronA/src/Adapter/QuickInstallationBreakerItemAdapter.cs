/*
 * Lists quick-installation breaker items in ascending breaker-address order. Add inserts each item
 * before the first entry with a larger address and notifies the list. GetView fills an inflated or
 * recycled row with a device image, an availability mark, text, and hidden alarm and click
 * markers.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Device.Sentron3VA;

namespace SentronA.Adapter
{
   public class QuickInstallationBreakerItemAdapter : BaseAdapter<QuickInstallationBreakerItem>
   {
      public override int Count => _items.Count;

      private readonly List<QuickInstallationBreakerItem> _items = new List<QuickInstallationBreakerItem>();
      private readonly Activity _activity;

      #region Constructor

      public QuickInstallationBreakerItemAdapter( Activity activity )
      {
         _activity = activity;
      }

      #endregion Constructor

      public override QuickInstallationBreakerItem this[int position]
      {
         get { return _items[position]; }
      }

      public override long GetItemId( int position )
      {
         return position;
      }

      public override View GetView( int position, View convertView, ViewGroup parent )
      {
         QuickInstallationBreakerItem item = _items[position];

         View view = convertView;

         if( view == null )
         {
            view = _activity.LayoutInflater.Inflate( Resource.Layout.QuickInstallationBreakerItemInsert, null );
         }

         view.FindViewById<ImageView>( Resource.Id.deviceTypeImage ).SetImageResource( Sentron3VA.TypeId.GetImageId() );
         // The availability mark shows only when the item has a device; Invisible keeps its space
         // in the row.
         view.FindViewById<ImageView>( Resource.Id.deviceAvailability ).Visibility = item.Device != null ? ViewStates.Visible : ViewStates.Invisible;
         // For example, a type name "name" and address 5 give "name /5".
         view.FindViewById<TextView>( Resource.Id.deviceAndBreakerType ).Text = string.Format( "{0} /{1}", item.DeviceTypeName, item.BreakerAddress );
         view.FindViewById<TextView>( Resource.Id.deviceAid ).Text = item.PlantIdentifier;

         // The alarm and click markers are hidden for every row.
         view.FindViewById<TextView>( Resource.Id.itemDvHasAlarm ).Visibility = ViewStates.Invisible;
         view.FindViewById( Resource.Id.itemAlarmView ).Visibility = ViewStates.Invisible;
         view.FindViewById( Resource.Id.itemClick ).Visibility = ViewStates.Invisible;

         return view;
      }

      public void Add( QuickInstallationBreakerItem item )
      {
         var added = false;
         // Insert before the first larger address, so equal addresses keep their insertion order.
         // Example: 2, 5, 9 plus a new 5 gives 2, 5, new 5, 9.
         for( var i = 0; i < _items.Count; i++ )
         {
            if( item.BreakerAddress < _items[i].BreakerAddress )
            {
               _items.Insert( i, item );
               added = true;
               break;
            }
         }

         // For an empty list, or when no address is larger, the item goes at the end.
         if( !added )
         {
            _items.Add( item );
         }

         NotifyDataSetChanged();
      }

      public void Clear()
      {
         _items.Clear();
         NotifyDataSetChanged();
      }

      /// <summary>
      /// Redraws the rows without changing the list, for example after item fields change.
      /// </summary>
      public void Refresh()
      {
         NotifyDataSetChanged();
      }
   }
}
