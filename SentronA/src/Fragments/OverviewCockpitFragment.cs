/*
 * Shows a live power overview for one device. View creation starts InitData without awaiting it.
 * InitData picks data points by device type, pairs each channel with its value TextView in
 * _values, finds the power-factor needle, builds a PowerCalculator for the per-phase bars, and
 * labels the bar widgets from an XML parameter-set asset. When the tab is shown, each pair in
 * _values gets a one-second data subscription observed on the UI context, and the power-factor
 * pair also rotates the needle; the calculator subscribes on its own. Hiding the tab disposes both
 * sets of subscriptions, so show and hide are meant to alternate.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC3100;
using Siemens.Automation.PMC.Device.PAC3200;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Exception = System.Exception;
using IParameterSetContainer = Siemens.Automation.PMC.Core.ParameterSet.IParameterSetContainer;
using SentronA.ViewModels;

namespace SentronA.Fragments
{
    /// <summary>
    /// Implements the <see cref="CockpitFragment" /> to display automatically the current electrical power.
    /// </summary>
    public class OverviewCockpitFragment : CockpitFragment, IViewPagerTab
    {
        private static readonly ILog _logger =
           Log.GetLogger(typeof(OverviewCockpitFragment));

        /// <summary>
        /// Filled by AddDataPoint during InitData and read in OnShowAsync, which opens one
        /// subscription per pair.
        /// </summary>
        private readonly List<Tuple<IChannel, TextView>> _values =
            new List<Tuple<IChannel, TextView>>();

        private string _title = "overview";

        /// <summary>
        /// Holds the subscriptions of the current show; it is recreated in each OnShowAsync and
        /// disposed in OnHideAsync.
        /// </summary>
        private CompositeDisposable _disposables;

        /// <summary>
        /// Stays null until InitData reaches its construction, which is why show and hide call it
        /// through ?.
        /// </summary>
        private PowerCalculator _calculator;

        public override string Title
        {
            get
            {
                return _title;
            }

            protected set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Both ids travel as strings in the fragment's Arguments bundle under "ProjectObjectId"
        /// and "ObjectId", which the platform keeps when it recreates the fragment.
        /// </summary>
        public static OverviewCockpitFragment NewInstance(
            ObjectId projectObjectId,
            ObjectId objectId)
        {
            Bundle args = new Bundle();
            args.PutString("ProjectObjectId", projectObjectId.ToString());
            args.PutString("ObjectId", objectId.ToString());
            return new OverviewCockpitFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.overview_cockpit_fragment, null);
            // InitData runs unawaited. The continuation fires only when it faults and writes the
            // exception to the Android log, so a failure leaves the view partly filled instead of
            // crashing.
            InitData(view).ContinueWith(t => Android.Util.Log.Error(nameof(OverviewCockpitFragment), t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
            return view;
        }

        async Task IViewPagerTab.OnShowAsync()
        {
            // A fresh container is needed per show, because OnHideAsync disposed the previous one
            // and a disposed CompositeDisposable immediately disposes anything added to it.
            _disposables = new CompositeDisposable();
            var device =
                await GetDeviceAsync(false);

            // Only pairs already in _values get a subscription, so a show that arrives before
            // InitData has run its AddDataPoint calls subscribes to fewer channels.
            foreach (var data in _values)
            {
                // Each channel is requested with a one-second interval, and results are observed
                // on the UI synchronization context because the TextView and needle may only be
                // changed on the UI thread.
                _disposables.Add(device.Runtime
                    .WhenDataAvailable(data.Item1, TimeSpan.FromSeconds(1))
                    .ObserveOn(Application.SynchronizationContext)
                    .Subscribe(
                        c =>
                        {
                            // An error in one update is logged and swallowed so the subscription
                            // keeps delivering later values.
                            try
                            {
                                data.Item2.Text = c.Values
                                    .GetLocalValue(data.Item1)
                                    .ToDisplayString();


                                if (data.Item1.Name == "Power/Factor/Inst/Value/AVG")
                                {
                                    // Maps the power factor onto a needle angle in degrees: 0
                                    // gives -120, 0.5 gives 0 and 1 gives 120. A missing value
                                    // reads as NaN and produces a NaN angle.
                                    var current = ((c.Values.GetFloatValue(data.Item1, float.NaN)) * 240) - 120;

                                    // The rotation pivots on the image's centre, runs 300 ms from
                                    // the previously shown angle, and keeps the final angle after
                                    // the animation ends.
                                    RotateAnimation rotate = new RotateAnimation(
                                        _oldPowerFactor, current,
                                        Dimension.RelativeToSelf, 0.5f,
                                        Dimension.RelativeToSelf, 0.5f)
                                    {
                                        Duration = 300,
                                        FillAfter = true,
                                        FillEnabled = true
                                    };
                                    _needleImageView.StartAnimation(rotate);

                                    // Remembered so the next animation starts where this one
                                    // stopped.
                                    _oldPowerFactor = current;
                                }
                            }
                            catch (Exception ex)
                            {
                                _logger.Error("Overview cockpit fragment OnShowAsync item: ", ex);
                            }
                        },
                        e =>
                        {
                            _logger.Error("Overview cockpit fragment OnShowAsync: ", e);
                            // A stream error ends that subscription. The activity, which must
                            // implement ICallback, is told only while the fragment is still
                            // attached.
                            if (IsAdded)
                            {
                                ((ICallback)Activity).OnCommunicationError(e);
                            }
                        }));
            }

            _calculator?.Show();
        }

        Task IViewPagerTab.OnHideAsync()
        {
            _calculator?.Hide();

            // Disposing stops every channel subscription opened by this show.
            _disposables?.Dispose();
            _disposables?.Clear();
            return Task.CompletedTask;
        }

        private async Task InitData(View view)
        {
            var device =
                await GetDeviceAsync(false);
            var channels = await device.GetChannelsAsync();

            // PAC3100 devices get no energy or voltage points, and two sections are hidden
            // instead. PAC3200 uses the OnPeak/OffPeak channel names; any other type uses the
            // OnPeakTariff/OffPeakTariff names for the same two views.
            if (device.TypeId == PAC3100.TypeId)
            {
                HideNonSupportedDatapoints(view);
            }
            else
            {
                if (device.TypeId == PAC3200.TypeId)
                {
                    AddDataPoint(
                        channels,
                        view,
                        "Energy/Wh/Import/OnPeak/Sum",
                        Resource.Id.absolutOnPeakActiveEnergy);
                    AddDataPoint(
                        channels,
                        view,
                        "Energy/Wh/Import/OffPeak/Sum",
                        Resource.Id.absolutOffPeakActiveEnergy);
                }
                else
                {
                    AddDataPoint(
                        channels,
                        view,
                        "Energy/Wh/Import/OnPeakTariff/Sum",
                        Resource.Id.absolutOnPeakActiveEnergy);
                    AddDataPoint(
                        channels,
                        view,
                        "Energy/Wh/Import/OffPeakTariff/Sum",
                        Resource.Id.absolutOffPeakActiveEnergy);
                }

                AddDataPoint(
                    channels,
                    view,
                    "V_LN/Inst/Value/AVG",
                    Resource.Id.voltageLNView);
                AddDataPoint(
                    channels,
                    view,
                    "V_LL/Inst/Value/AVG",
                    Resource.Id.voltageLLView);
            }

            // The three power points are added for every device type.
            AddDataPoint(
                channels,
                view,
                "Power/W/Inst/Value/Sum",
                Resource.Id.active_power);
            AddDataPoint(
                channels,
                view,
                "Power/VA/Inst/Value/Sum",
                Resource.Id.apparent_power);
            AddDataPoint(
                channels,
                view,
                "Power/Factor/Inst/Value/AVG",
                Resource.Id.power_factor);

            // The needle is looked up inside the power-factor item's view and made visible;
            // OnShowAsync's callbacks rotate this field.
            View powerFactorView = view.FindViewById(Resource.Id.power_factor);
            _needleImageView = powerFactorView.FindViewById<ImageView>(Resource.Id.needleImageView);
            _needleImageView.Visibility = ViewStates.Visible;

            // Built after the points, from the same view; it opens no subscriptions until Show is
            // called.
            _calculator = new PowerCalculator(device, view);

            await InitializeChartsAsync(view).ConfigureAwait(false);
        }

        private async Task InitializeChartsAsync(View view)
        {
            XDocument parameterDef;

            var device =
                 await GetDeviceAsync(false);

            // The asset name is the parameter set's name plus "_parameterset.xml"; if Open throws,
            // InitData faults.
            using (Stream stream =
                   Activity.Assets.Open(device.TypeId.GetParameterSet().Name + "_parameterset.xml"))
            {
                parameterDef = XDocument.Load(stream);
            }

            // Maps each DataPoint's name attribute to its abbreviation, both defaulting to empty
            // strings; ToDictionary throws on duplicate names.
            var abbreviations = parameterDef
                .GetElement("ParameterSet")
                .GetElements("DataPoint")
                .ToDictionary(x => x.GetAttributeValue("name", ""), x => x.GetAttributeValue("abbreviation", ""));


            // The indexer throws if any of the four power channels has no DataPoint entry; each
            // title is rendered as HTML.
            view.FindViewById<TextView>(Resource.Id.widgetTitle1).TextFormatted = StringExtensions.ToHtmlCharSequence(abbreviations["Power/W/Inst/Value/L1"]);
            view.FindViewById<TextView>(Resource.Id.widgetTitle2).TextFormatted = StringExtensions.ToHtmlCharSequence(abbreviations["Power/W/Inst/Value/L2"]);
            view.FindViewById<TextView>(Resource.Id.widgetTitle3).TextFormatted = StringExtensions.ToHtmlCharSequence(abbreviations["Power/W/Inst/Value/L3"]);
            view.FindViewById<TextView>(Resource.Id.widgetTitleSum).TextFormatted = StringExtensions.ToHtmlCharSequence(abbreviations["Power/W/Inst/Value/Sum"]);
        }

        private void HideNonSupportedDatapoints(View view)
        {
            // Hides the two sections for PAC3100 devices, which get no energy or voltage points.
            view.FindViewById(Resource.Id.div_AVE).Visibility = ViewStates.Gone;
            view.FindViewById(Resource.Id.div_AVES).Visibility = ViewStates.Gone;
        }

        private void AddDataPoint(
            IParameterSetItemInstances channels,
            View view,
            string dataPointName,
            int baseViewId)
        {
            // The name is matched as a compare id. The label shows the channel's text in the
            // current UI culture, and the value TextView is stored for live updates.
            var dataPoint = channels.GetByCompareId<IChannel>(dataPointName);

            var baseView = view.FindViewById(baseViewId);

            baseView.FindViewById<TextView>(Resource.Id.label).Text = dataPoint.GetText(System.Globalization.CultureInfo.CurrentUICulture);

            var valueView = baseView.FindViewById<TextView>(Resource.Id.value);

            _values.Add(Tuple.Create<IChannel, TextView>(dataPoint, valueView));
        }

        /// <summary>
        /// Helper class which is responsible for updating the relative power of the phases.
        /// </summary>
        private class PowerCalculator
        {
            /// <summary>
            /// Each phase and the sum have a channel, a value TextView and two stacked images. The
            /// bottom image's layout weight shows that phase's share of the total, and the top
            /// image fills the rest.
            /// </summary>
            private readonly IDevice _device;
            private readonly IChannel _dataPointL1;
            private readonly TextView _valueViewL1;
            private readonly ImageView _imageViewL1;
            private readonly ImageView _imageViewL1Top;

            private readonly IChannel _dataPointL2;
            private readonly TextView _valueViewL2;
            private readonly ImageView _imageViewL2;
            private readonly ImageView _imageViewL2Top;

            private readonly IChannel _dataPointL3;
            private readonly TextView _valueViewL3;
            private readonly ImageView _imageViewL3;
            private readonly ImageView _imageViewL3Top;

            private readonly IChannel _dataPointSum;
            private readonly TextView _valueViewSum;
            private readonly ImageView _imageViewSum;
            private readonly ImageView _imageViewSumTop;

            private CompositeDisposable _disposable;

            public PowerCalculator(
                IDevice device,
                View view)
            {
                _device = device;
                // Channels are fetched by name through device.Channels.Get, not by the compare-id
                // lookup AddDataPoint uses.
                _dataPointL1 =
                    device.Channels.Get<IChannel>("Power/W/Inst/Value/L1");
                _valueViewL1 =
                    view.FindViewById<TextView>(Resource.Id.widgetPhase1);
                _imageViewL1 =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhase1Bottom);
                _imageViewL1Top =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhase1Top);
                _dataPointL2 =
                    device.Channels.Get<IChannel>("Power/W/Inst/Value/L2");
                _valueViewL2 =
                    view.FindViewById<TextView>(Resource.Id.widgetPhase2);
                _imageViewL2 =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhase2Bottom);
                _imageViewL2Top =
                     view.FindViewById<ImageView>(Resource.Id.widgetPhase2Top);
                _dataPointL3 =
                    device.Channels.Get<IChannel>("Power/W/Inst/Value/L3");
                _valueViewL3 =
                    view.FindViewById<TextView>(Resource.Id.widgetPhase3);
                _imageViewL3 =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhase3Bottom);
                _imageViewL3Top =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhase3Top);
                _dataPointSum =
                    device.Channels.Get<IChannel>("Power/W/Inst/Value/Sum");
                _valueViewSum =
                    view.FindViewById<TextView>(Resource.Id.widgetPhaseSum);
                _imageViewSum =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhaseSumnBottom);
                _imageViewSumTop =
                    view.FindViewById<ImageView>(Resource.Id.widgetPhaseSumTop);
            }

            public void Show()
            {
                // Recreated per Show; Hide disposes it and sets it to null.
                _disposable = new CompositeDisposable();

                // All four channels are requested in one subscription, so each callback holds
                // values for L1, L2, L3 and the sum together.
                _disposable.Add(_device.Runtime
                    .WhenDataAvailable(GetChannels().ToArray(), TimeSpan.FromSeconds(1))
                    .ObserveOn(Application.SynchronizationContext)
                    .Subscribe(
                        c =>
                        {
                            try
                            {
                                _valueViewL1.Text = c.Values
                                    .GetLocalValue(_dataPointL1).ToDisplayString();
                                _valueViewL2.Text = c.Values
                                    .GetLocalValue(_dataPointL2).ToDisplayString();
                                _valueViewL3.Text = c.Values
                                    .GetLocalValue(_dataPointL3).ToDisplayString();
                                _valueViewSum.Text = c.Values
                                    .GetLocalValue(_dataPointSum).ToDisplayString();

                                var sumV = c.Values.GetFloatValue(_dataPointSum, float.NaN);

                                // bottomSum stays 1 so the sum bar's bottom normally fills its
                                // scale. topSum becomes the largest bottom weight, but never less
                                // than 1, and is shared by all bars.
                                float bottomSum = 1;
                                float topSum = 1;

                                //Treat it like 0
                                float bottomL1;
                                float bottomL2;
                                float bottomL3;

                                float sum = Math.Abs(sumV);
                                // A near-zero total would make the ratios meaningless, so every
                                // bottom, including the sum's, becomes a flat 0.01 line and each
                                // top then gets 0.99.
                                if (Math.Abs(sumV) < 0.0001)
                                {
                                    float startFlatLine = 0.01f;

                                    bottomL3 = bottomL2 = bottomL1 = startFlatLine;
                                    bottomSum = startFlatLine;
                                }
                                else
                                {
                                    // Each phase becomes its fraction of the absolute total,
                                    // floored at 0.01 so a zero or negative phase still shows a
                                    // sliver. With a 300 W total and phases of 100 W each, the
                                    // bottoms are 0.333, topSum stays 1 and the tops are 0.667. A
                                    // 400 W phase against a 300 W total raises topSum to 1.333,
                                    // which shrinks every bar.
                                    bottomL1 = Math.Max(c.Values.GetFloatValue(_dataPointL1, float.NaN) / sum, 0.01f);
                                    topSum = (bottomL1 > topSum) ? bottomL1 : topSum;


                                    bottomL2 = Math.Max(c.Values.GetFloatValue(_dataPointL2, float.NaN) / sum, 0.01f);
                                    topSum = (bottomL2 > topSum) ? bottomL2 : topSum;


                                    bottomL3 = Math.Max(c.Values.GetFloatValue(_dataPointL3, float.NaN) / sum, 0.01f);
                                    topSum = (bottomL3 > topSum) ? bottomL3 : topSum;
                                }

                                // Bottom weight plus top weight equals topSum for each bar, so all
                                // four bars share one scale.
                                _imageViewL1.LayoutParameters = CreateLayoutParams(bottomL1);
                                _imageViewL1Top.LayoutParameters =
                                    CreateLayoutParams(topSum - bottomL1);

                                _imageViewL2.LayoutParameters =
                                    CreateLayoutParams(bottomL2);
                                _imageViewL2Top.LayoutParameters =
                                    CreateLayoutParams(topSum - bottomL2);

                                _imageViewL3.LayoutParameters =
                                    CreateLayoutParams(bottomL3);
                                _imageViewL3Top.LayoutParameters =
                                    CreateLayoutParams(topSum - bottomL3);


                                _imageViewSum.LayoutParameters =
                                    CreateLayoutParams(bottomSum);
                                _imageViewSumTop.LayoutParameters =
                                    CreateLayoutParams(topSum - bottomSum);
                            }
                            catch (Exception ex)
                            {
                                _logger.Error("Overview cockpit fragment show items: ", ex);
                            }
                        },
                        ex =>
                        {
                            _logger.Error("Overview cockpit fragment show: ", ex);
                        }));
            }

            public void Hide()
            {
                _disposable?.Dispose();
                _disposable = null;
            }

            /// <summary>
            /// -1 and -2 are the platform's MATCH_PARENT width and WRAP_CONTENT height; l is the
            /// layout weight that divides the space.
            /// </summary>
            private static LinearLayout.LayoutParams CreateLayoutParams(float l)
            {
                return new LinearLayout.LayoutParams(-1, -2, l);
            }

            /// <summary>
            /// Must yield all four channels that the Show callback reads.
            /// </summary>
            private IEnumerable<IChannel> GetChannels()
            {
                yield return _dataPointL1;
                yield return _dataPointL2;
                yield return _dataPointL3;
                yield return _dataPointSum;
            }
        }

        /// <summary>
        /// Assigned in InitData and rotated by OnShowAsync's callbacks.
        /// </summary>
        private ImageView _needleImageView;
        /// <summary>
        /// Angle in degrees of the last needle animation, and the start of the next. It begins at
        /// 0, the mid position.
        /// </summary>
        private float _oldPowerFactor;



    }
}
