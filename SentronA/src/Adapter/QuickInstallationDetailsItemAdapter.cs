/*
 * Shows name/value detail rows, each with an optional edit icon. Add updates the row that has the
 * same name or appends a new one, so names stay unique, and every change notifies the list. Edit
 * icons are handled only while the edit-device feature toggle is active, and DisableEdit greys
 * them all.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using SentronA.Activities;
using SentronA.Fragments;

namespace SentronA.Adapter
{
   public class QuickInstallationDetailsItemAdapter : BaseAdapter<DetailsItem>
   {
      public override int Count => _items.Count;

      private readonly List<DetailsItem> _items = new List<DetailsItem>();

      private readonly Activity _activity;

      #region Constructor

      public QuickInstallationDetailsItemAdapter( Activity activity )
      {
         _activity = activity;
      }

      #endregion Constructor

      public override DetailsItem this[int position]
      {
         get { return _items[position]; }
      }

      public override long GetItemId( int position )
      {
         return position;
      }

      public override View GetView( int position, View convertView, ViewGroup parent )
      {
         DetailsItem item = _items[position];

         View view = convertView;

         if( view == null )
         {
            view = _activity.LayoutInflater.Inflate( Resource.Layout.CockpitDetailsItem, null );
         }

         // The name is read as HTML; the value is plain text.
         view.FindViewById<TextView>( Resource.Id.itemName ).TextFormatted = item.Name.ToHtmlCharSequence();
         view.FindViewById<TextView>( Resource.Id.itemValue ).Text = item.Value;

         // While the toggle is inactive, the edit icon is left as the layout or the recycled row
         // had it.
         if( _featureToggle.EditDevice().IsActive )
         {
            var editButton = view.FindViewById<ImageView>( Resource.Id.itemEdit );
            // The icon shows only for rows with config data; Invisible keeps its space.
            editButton.Visibility = item.ConfigData != Configdata.Undefined ? ViewStates.Visible : ViewStates.Invisible;

            // Both branches set the tint and alpha, because recycled rows carry them over from
            // earlier rows.
            if( _isDisabled )
            {
               editButton.SetColorFilter( Color.Gray, PorterDuff.Mode.Multiply );
               editButton.Alpha = 0.2f;
            }
            else
            {
               editButton.ClearColorFilter();
               editButton.Alpha = 1f;
            }
         }

         return view;
      }

      public void Add( string name, string value = "", Configdata configData = Configdata.Undefined )
      {
         // Rows match by name. Example: Add("A", "1") then Add("A", "2") leaves one row with value
         // 2. An update without configData resets it to Undefined and hides the edit icon.
         var sameItem = _items.FirstOrDefault( x => x.Name == name );
         if( sameItem == null )
         {
            _items.Add( new DetailsItem { Name = name, Value = value, ConfigData = configData } );
         }
         else
         {
            sameItem.Value = value;
            sameItem.ConfigData = configData;
         }

         NotifyDataSetChanged();
      }

      public void Clear()
      {
         _items.Clear();
         NotifyDataSetChanged();
      }

      /// <summary>
      /// Static, so it is read from MainActivity.FeatureToggle once, when the class is first used.
      /// </summary>
      private static FeatureToggle _featureToggle = MainActivity.FeatureToggle;
      private bool _isDisabled;

      /// <summary>
      /// Greys all edit icons on the next redraw; the flag is never cleared in this class.
      /// </summary>
      public void DisableEdit()
      {
         _isDisabled = true;
         NotifyDataSetChanged();
      }
   }

   public class DetailsItem
   {
      public string Name { get; set; }
      public string Value { get; set; }
      public Configdata ConfigData { get; set; }
   }
}
