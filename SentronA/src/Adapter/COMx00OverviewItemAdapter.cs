/*
 * Displays the breaker cards of one COMx00 device in a list. ShowAsync makes a new cancellation
 * source and subscription container, then watches the device's breaker-map change counter. When
 * the counter differs from the last value seen, UpdateAsync runs the ReadBreaker device action,
 * and each breaker it reports is merged into the shared item list by
 * COMx00OverViewHandler.UpdateListAsync and followed by Refresh. GetView binds items through a
 * ViewHolder cached in the row's Tag, and the holder also calls Refresh when its item raises
 * PropertyChanged. Hide cancels the token, drops the subscriptions and stops the items; Device
 * must be set before ShowAsync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.CardView.Widget;
using Autofac;
using Siemens.Automation.PMC;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.IpLess;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Models;
using SentronA.Activities;
using SentronA.Fragments;
using SentronA.Models;
using SentronA.Views;

namespace SentronA.Adapter
{
   public class COMx00OverviewItemAdapter : BaseAdapter<COMx00OverviewItem>
   {
      private static readonly ILog _logger = Log.GetLogger( typeof( COMx00OverviewItemAdapter ) );

      public override int Count => _items.Count;

      /// <summary>
      /// Must be assigned before ShowAsync, which reads its channels and runtime; UpdateAsync also
      /// hands it to the list merge.
      /// </summary>
      public IDevice Device { get; set; }

      private readonly IProjectItemFactory _projectItemFactory;
      private readonly Activity _activity;
      /// <summary>
      /// Shared list: GetView reads it, COMx00OverViewHandler.UpdateListAsync changes it, ShowAsync
      /// and Hide start and stop its items, and Dispose disposes them.
      /// </summary>
      private readonly List<COMx00OverviewItem> _items = new List<COMx00OverviewItem>();
      /// <summary>
      /// Last counter value seen. It starts at 0, so a first reading of 0 causes no read, and it
      /// survives Hide, so showing again with an unchanged counter does not reread.
      /// </summary>
      private uint _oldMapCounter;
      /// <summary>
      /// Holds the map-change subscription from ShowAsync; Hide disposes it and sets it to null.
      /// </summary>
      private System.Reactive.Disposables.CompositeDisposable _disposables;
      /// <summary>
      /// Replaced on every ShowAsync; its token stops the device action and its entry subscription,
      /// and Refresh checks it before notifying.
      /// </summary>
      private CancellationTokenSource _cancellationTokenSource;

      public COMx00OverviewItemAdapter( IProjectItemFactory projectItemFactory, Activity activity ) : base()
      {
         _projectItemFactory = projectItemFactory;
         _activity = activity;
      }

      protected override void Dispose( bool disposing )
      {
         // Cancelling first makes Refresh skip notifications from reads still running while the
         // items are disposed and the list is emptied.
         if( disposing )
         {
            _cancellationTokenSource?.Cancel();
            _items.DisposeAll();
            _items.Clear();
         }

         base.Dispose( disposing );
      }

      public override COMx00OverviewItem this[int position]
      {
         get { return _items[position]; }
      }

      public override long GetItemId( int position )
      {
         // The position itself is the id, so an item's id changes when UpdateListAsync inserts or
         // removes entries before it.
         return position;
      }

      public override View GetView( int position, View convertView, ViewGroup parent )
      {
         COMx00OverviewItem item = _items[position];

         View view = convertView;

         ViewHolder viewHolder;

         // A new row inflates the card and keeps its ViewHolder in Tag, wrapped in ObjectHolder,
         // so recycled rows skip the FindViewById lookups.
         if( view == null )
         {
            view = _activity.LayoutInflater.Inflate( Resource.Layout.COMx00OverviewOverviewItem, null );
            viewHolder = new ViewHolder( this, view );
            view.Tag = new ObjectHolder<ViewHolder>( viewHolder );
         }
         else
         {
            // A recycled row reuses its holder; UpdateItem moves the PropertyChanged subscription
            // only if the item differs.
            viewHolder = (( ObjectHolder<ViewHolder> )( view.Tag )).Value;
         }

         if( ( item != null ) )
         {
            viewHolder.UpdateItem( item );
         }

         return view;
      }

      /// <summary>
      /// Subscribes to the data changes and refreshes the cards when something changed.
      /// This is essential if user add or remove a breaker to the device.
      /// </summary>
      public async Task ShowAsync()
      {
         // A new source is needed because Hide cancels the old one, and a cancelled source cannot
         // be reset.
         _cancellationTokenSource?.Dispose();
         _cancellationTokenSource = new CancellationTokenSource();
         // A new container on each show, since Hide disposes the old one and a disposed
         // CompositeDisposable at once disposes anything added to it.
         _disposables = new System.Reactive.Disposables.CompositeDisposable();

         IParameterSetItemInstances channels = await Device.GetChannelsAsync();
         IChannel mapChanges = channels.Get<IChannel>( "BDS_CNT_CHANGES_BREAKER_MAP" );

         // The async lambda is passed as a plain Action, so Rx never sees its exceptions; the
         // inner try/catch logs them instead.
         IDisposable subscription = Device.Runtime.WhenDataAvailable( mapChanges, TimeSpan.FromSeconds( 1 ) ).Subscribe(
             async (c) =>
             {
                try
                {
                   var oldContactsCount = c.Values.GetUIntValue( mapChanges );
                   // Only a change of the counter triggers a read. Example: last value 3, reading
                   // 4 stores 4 and calls UpdateAsync; a second reading of 4 does nothing.
                   if( c.Values.HasValue( mapChanges ) && _oldMapCounter != oldContactsCount )
                   {
                      _oldMapCounter = oldContactsCount;
                      await UpdateAsync();
                   }
                }
                catch( Exception e )
                {
                   _logger.Error( $"ShowAsync breaker map: {e}" );
                }
             },
             (ex) => { _logger.Error( $"ShowAsync: {ex}" ); }
             );
         _disposables.Add( subscription );

         // With no items yet, the list is only notified; otherwise the items that Hide stopped are
         // restarted, and their StartAsync tasks are not awaited.
         if( _items.Count == 0 )
         {
            NotifyDataSetChanged();
         }
         else
         {
            _items.ForEach( x => x?.StartAsync() );
         }
      }

      /// <summary>
      /// Stops the subscribed observables and the items.
      /// </summary>
      public void Hide()
      {
         _cancellationTokenSource?.Cancel();
         _disposables?.Dispose();
         _disposables = null;

         // Items stay in the list so that the next ShowAsync can restart them.
         _items.ForEach( x => x?.Stop() );
      }

      private void Refresh()
      {
         // Callers are reactive callbacks off the UI thread, so NotifyDataSetChanged is posted to
         // it; the cancellation check drops notifications after Hide or Dispose.
         _activity.RunOnUiThread( () =>
         {
            if( !_cancellationTokenSource.IsCancellationRequested )
            {
               NotifyDataSetChanged();
            }
         } );
      }

      /// <summary>
      /// Reads the breakers of the device to update the list of breaker cards. 
      /// </summary>
      private async Task UpdateAsync()
      {
         try
         {
            // Task.Run starts the device action and its awaits on the thread pool instead of the
            // calling thread.
            await Task.Run( async () =>
            {
               await Device.Runtime.ExecuteDeviceActionAsync<IReadBreakerDeviceActionInit>( "ReadBreaker",
                                                                                           ( x ) =>
                                                                                           {
                                                                                              // Every breaker entry the action reports is merged
                                                                                              // into _items and then the list is refreshed; the
                                                                                              // token ends this subscription on Hide.
                                                                                              x.WhenBreakerRead.Subscribe(
                                                                                                  async ( entry ) =>
                                                                                                  {
                                                                                                        await COMx00OverViewHandler.UpdateListAsync( Device,
                                                                                                                                                     _cancellationTokenSource,
                                                                                                                                                     _projectItemFactory,
                                                                                                                                                     entry,
                                                                                                                                                        _items,
                                                                                                                                                        MainActivity.Container );
                                                                                                        Refresh();
                                                                                                  },
                                                                                                  ( ex ) =>
                                                                                                  {
                                                                                                        _logger.Error( $"UpdateAsync: {ex}" );
                                                                                                  },
                                                                                                  _cancellationTokenSource.Token );
                                                                                           },
                                                                                           token:_cancellationTokenSource.Token);
            } );
         }
         catch( DeviceValidationException e )
         {
            // A validation failure shows a non-cancellable dialog whose OK button leaves the
            // screen through OnBackPressed; any other exception is only logged.
            _activity.RunOnUiThread( () =>
            {
               var builder = new AlertDialog.Builder( _activity );
               builder.SetMessage( e.Message );
               builder.SetPositiveButton( "OK", ( senderAlert, args ) => { _activity.OnBackPressed(); } );
               var dialog = builder.Create();
               dialog.SetCancelable( false );
               dialog.Show();
            } );
         }
         catch( Exception e )
         {
            Android.Util.Log.Error( "pcfg-COMx00OverviewItemAdapter", e.Message );
         }
      }

      /// <summary>
      /// Caches one card's child views, fills them from a COMx00OverviewItem, and refreshes the
      /// adapter when the bound item changes.
      /// </summary>
      public class ViewHolder : IDisposable
      {
         private readonly CardView _card;
         private readonly COMx00OverviewItemAdapter _adapter;
         private readonly ImageView _breakerStateImageView;
         private readonly TextView _breakerStateTextView;
         private readonly CircleView _breakerLoadCircleView;
         private readonly TextView _overloadView;
         private readonly TextView _maxCurrentView;
         private readonly TextView _maxPhaseView;
         private readonly TextView _iLMaxTextView;
         private readonly TextView _breakerAddressValueView;
         private readonly TextView _plantIdentifierValueView;

         private COMx00OverviewItem _item;
         private IDisposable _propertyChangedSubscription;
         private readonly Activity _activity;

         #region Constructor

         /// <summary>
         /// Looks up every card view once; the bottom bar's label gets the fixed settings title
         /// text.
         /// </summary>
         public ViewHolder( COMx00OverviewItemAdapter adapter, View view )
         {
            _adapter = adapter;

            _card = view.FindViewById<CardView>( Resource.Id.card );

            _breakerAddressValueView = view.FindViewById<TextView>( Resource.Id.breaker_address_value );
            _breakerStateImageView = view.FindViewById<ImageView>( Resource.Id.breaker_state_image );
            _breakerStateTextView = view.FindViewById<TextView>( Resource.Id.breaker_state );
            _breakerLoadCircleView = view.FindViewById<CircleView>( Resource.Id.breaker_load_circle );
            _overloadView = view.FindViewById<TextView>( Resource.Id.overload_info );
            _maxCurrentView = view.FindViewById<TextView>( Resource.Id.max_current );
            _maxPhaseView = view.FindViewById<TextView>( Resource.Id.max_phase );
            _iLMaxTextView = view.FindViewById<TextView>( Resource.Id.il_max_text );

            var bottomBar = view.FindViewById( Resource.Id.card_BottomBar );
            _plantIdentifierValueView = bottomBar.FindViewById<TextView>( Resource.Id.plant_identifier_value );
            _activity = _adapter._activity;
            TextView alarmsTextView = bottomBar.FindViewById<TextView>( Resource.Id.plant_identifier );
            alarmsTextView.Text = _activity.GetString( Resource.String.breaker_details_settings_title );
         }

         #endregion Constructor


         public ViewHolder UpdateItem( COMx00OverviewItem item )
         {
            // Resubscribing only for a different item drops a recycled row's old handler, and
            // rebinding the same item keeps the existing subscription.
            if( item != _item )
            {
               _propertyChangedSubscription?.Dispose();
               _item = item;

               // Throttle lets a burst of property changes produce one Refresh, 100 ms after the
               // last change, run on the UI context.
               _propertyChangedSubscription = Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>( h => new PropertyChangedEventHandler( h ), h => _item.PropertyChanged += h, h => _item.PropertyChanged -= h )
                   .Throttle( TimeSpan.FromMilliseconds( 100 ) )
                   .ObserveOn( Application.SynchronizationContext )
                   .Subscribe( e =>
                   {
                      _adapter.Refresh();
                   },
                   ( ex ) =>
                   {
                      _logger.Error( ex.ToString() );
                   } );
            }

            // OnDetailsButtonClick casts this Tag back to ObjectHolder<COMx00OverviewItem>;
            // removing the handler before adding it keeps exactly one, since this runs on every
            // GetView.
            _card.Tag = item.ToJavaObject();
            _card.Click -= OnDetailsButtonClick;
            _card.Click += OnDetailsButtonClick;

            var breakerAddressValue = Convert.ToString( item.BreakerAddress );
            // The address is put into a resource string that is read as HTML.
            _breakerAddressValueView.TextFormatted = _activity.GetString( Resource.String.breaker_details_breakerAddress_text, breakerAddressValue ).ToHtmlCharSequence();

            // The branch is entered only when both displays are set, since its body reads both
            // BreakerStatusDisplay and BreakerCurrentDisplay.
            if( item.BreakerStatusDisplay != null && item.BreakerCurrentDisplay != null )
            {
               _breakerStateImageView.SetImageResource( item.BreakerStatusDisplay.DisplayedBreakerState.GetStatusDrawableId( item.BreakerStatusDisplay.BreakerIsInFrame ) );
               _breakerStateTextView.Text = _activity.GetString( GetStatusShortTextId( item ) );

               // The circle animates to an angle computed from the two current values of the
               // display.
               var animAngle = new CircleAngleAnimation( _breakerLoadCircleView, _breakerLoadCircleView.GetNewAngle( _item.BreakerCurrentDisplay.Current.Item1, _item.BreakerCurrentDisplay.Current.Item2 ) );
               _breakerLoadCircleView.StartAnimation( animAngle );

               if( _item.BreakerCurrentDisplay.CurrentThreshold.IsNotNullOrEmpty() )
               {
                  _overloadView.TextFormatted = ( "I<sub><small>r</small></sub> = " + item.BreakerCurrentDisplay.CurrentThreshold ).ToHtmlCharSequence();
               }
               else
               {
                  _overloadView.Text = "";
               }

               _maxCurrentView.Text = _item.BreakerCurrentDisplay.ActualCurrent;
               _maxPhaseView.Text = item.BreakerCurrentDisplay.PhaseOfMaximalCurrent;
               _iLMaxTextView.Text = _item.BreakerCurrentDisplay.DisplayText;
            }
            else
            {
               // Without both displays, GetStatusShortTextId returns unknown when the status
               // display is missing, and the overload and ILmax texts are cleared.
               _breakerStateTextView.Text = _activity.GetString( GetStatusShortTextId( item ) );
               _overloadView.Text = "";
               _iLMaxTextView.Text = "";
            }

            _plantIdentifierValueView.Text = _item.PlantIdentifier;

            return this;
         }

         #region Helper methods

         /// <summary>
         /// Checks run in priority order: missing state gives unknown; in frame at Test gives test;
         /// developing fault, or in frame but not at Operation, gives unknown; a release reason
         /// other than NoFault or a Tripped state gives trip; then NotReady and ReadyToSwitchOn get
         /// their own texts and anything else is unknown. Example: in frame at Test and Tripped
         /// gives test, because the test check comes first.
         /// </summary>
         private int GetStatusShortTextId( COMx00OverviewItem item )
         {
            var displayStatus = item.BreakerStatusDisplay;

            if( displayStatus == null || displayStatus.DisplayedBreakerState == null )
            {
               return Resource.String.breaker_details_status_unknown;
            }

            if( displayStatus.BreakerIsInFrame && displayStatus.DisplayedBreakerState.PositionOfCircuitBreaker == PositionOfCircuitBreaker.Test )
            {
               return Resource.String.breaker_details_status_test;
            }

            if( displayStatus.DisplayedBreakerState.StateOfCircuitBreaker == StateOfCircuitBreaker.DevelopingFault ||
                           ( displayStatus.BreakerIsInFrame && displayStatus.DisplayedBreakerState.PositionOfCircuitBreaker != PositionOfCircuitBreaker.Operation ) )
            {
               return Resource.String.breaker_details_status_unknown;
            }

            if( displayStatus.DisplayedBreakerState.ReleaseReason != ReleaseReason.NoFault ||
                 displayStatus.DisplayedBreakerState.StateOfCircuitBreaker == StateOfCircuitBreaker.Tripped )
            {
               return Resource.String.breaker_details_status_trip;
            }

            switch( displayStatus.DisplayedBreakerState.StateOfCircuitBreaker )
            {
               case StateOfCircuitBreaker.NotReady:
                  return Resource.String.breaker_details_status_notReady;
               case StateOfCircuitBreaker.ReadyToSwitchOn:
                  return Resource.String.breaker_details_status_notSwitchedOn;
               default:
                  return Resource.String.breaker_details_status_unknown;
            }
         }

         private void OnCardClicked( object sender, EventArgs e )
         {
            // Opens CockpitsActivity for the item's device, passing its ObjectId as text and
            // clearing activities above it.
            var intent = new Intent( _activity, typeof( CockpitsActivity ) );
            intent.SetFlags( ActivityFlags.ClearTop );
            intent.PutExtra( "ObjectId", _item.Device.ObjectId.ToString() );
            _activity.StartActivity( intent );
         }
         #endregion

         public void Dispose()
         {
            Dispose( true );
            GC.SuppressFinalize( this );
         }

         /// <summary>
         /// Only the PropertyChanged subscription is released; the views belong to the list.
         /// </summary>
         protected virtual void Dispose( bool disposing )
         {
            if( disposing )
            {
               _propertyChangedSubscription?.Dispose();
               _propertyChangedSubscription = null;
            }
         }

         private void OnDetailsButtonClick( object sender, EventArgs e )
         {
            // The item comes from the clicked card's Tag set in UpdateItem; the hosting activity
            // must implement ICallback, or this cast throws.
            var item = (( ObjectHolder<COMx00OverviewItem> )(( CardView )sender).Tag).Value;
            (( ICallback )_activity).OnListItemClick( item );
         }
      }

      /// <summary>
      /// Implemented by the activity that hosts the adapter, to receive taps on a card.
      /// </summary>
      public interface ICallback
      {
         void OnListItemClick( COMx00OverviewItem item );
      }
   }
}
