/*
 * Supplies the breaker-specific parts of a parameter-set framework: a value type that parses one
 * float or a semicolon-separated float list, a handler that finds min/max timestamp companion
 * items by mnemonic suffix, and a family of queued device actions. The base action queues checks
 * that read identification data points, fill context.DeviceInformation and compare it with the
 * stored project properties. Derived actions write parameters, repeat a blinking command, or
 * forward archive and monitoring streams from device services. Queued steps advance the chain
 * through context.Queue.Continue, and Insert adds further steps before that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Archive;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
	/// <summary>
	/// Holds either a single float or a float array; IsArray tells which, and the unused field
	/// stays NaN or null.
	/// </summary>
	public struct FloatOrArray 
	{ 
		private readonly float _value;
		private readonly float[] _values;
		/// <summary>
		/// Shared by every instance and keyed by the raw input string; only list strings are
		/// cached, so parsing the same list twice returns the same array instance.
		/// </summary>
		private static readonly Dictionary<string, FloatOrArray> _cache = new Dictionary<string, FloatOrArray>();

		public bool IsArray
		{
			get
			{
				return _values != null;
			}
		}

		public FloatOrArray(float value)
		{
			_value = value;
			_values = null;
		}

		public FloatOrArray(float[] values)
		{
			// The NaN marker still compares equal between two array values, because float.Equals
			// treats NaN as equal to NaN, so equality then rests on the arrays alone.
			_value = float.NaN;
			_values = values;
		}

		/// <summary>
		/// A string containing ';' becomes an array, so "1.5;2;" splits into "1.5", "2" and "" and
		/// yields {1.5, 2, 0}; "3.25" becomes a single value and is not cached.
		/// </summary>
		public static FloatOrArray Parse(string s)
		{
			const string separator = ";";
			if (s.Contains(separator))
			{
				FloatOrArray parsedValue;
				if (!_cache.TryGetValue(s, out parsedValue))
				{
					parsedValue = new FloatOrArray(s.Split(new[] { separator }, StringSplitOptions.None).Select(ParseFloat).ToArray());
					_cache.Add(s, parsedValue);
				}

				return parsedValue;
			}

			return new FloatOrArray(ParseFloat(s));
		}

		public bool Equals(FloatOrArray other)
		{
			// object.Equals on arrays compares references, so two arrays with the same elements
			// are equal only when they come from the same cache entry.
			return _value.Equals(other._value) && Equals(_values, other._values);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			return obj is FloatOrArray && Equals((FloatOrArray)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Matches Equals by hashing the array reference, not its elements.
				return (_value.GetHashCode() * 397) ^ (_values != null ? _values.GetHashCode() : 0);
			}
		}

		public float ToFloat(int index = 0)
		{
			// For a single value the index is ignored; for an array an index outside its bounds
			// throws IndexOutOfRangeException.
			return IsArray ? _values[index] : _value;
		}

		public int ToInt(int index = 0)
		{
			// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
			return (int)ToFloat(index);
		}

		public uint ToUInt(int index = 0)
		{
			return (uint)ToFloat(index);
		}

		private static float ParseFloat(string s)
		{
			// An empty element becomes 0, and the invariant culture makes "1.5" parse with a dot
			// whatever the current locale.
			return s.IsNullOrEmpty() ? 0 : float.Parse(s, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Finds the min and max companion items of a data point by appending a suffix to its mnemonic,
	/// so "X" maps to "X_MINTS" and "X_MAXTS" among item.Instances; the Is... methods test the same
	/// suffixes in the opposite direction.
	/// </summary>
	public class MinMaxValueHandler : IMinMaxValueHandler
	{
		private const string _mnemonicMinTsPostFix = "_MINTS";
		private const string _mnemonicMaxTsPostFix = "_MAXTS";

		Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
		{
			// Returns the channel's own extremes in an already completed task, without device
			// access.
			return Task.FromResult((item.MinValue, item.MaxValue));
		}

		IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
		{
			// Items that are not data points have no mnemonic here and therefore no companion.
			if (item is IDataPoint dataPoint)
			{
				return item.Instances.GetByMnemonic<IParameterSetItem>(dataPoint.Mnemonic + _mnemonicMinTsPostFix);
			}

			return null;
		}

		IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
		{
			if (item is IDataPoint dataPoint)
			{
				return item.Instances.GetByMnemonic<IParameterSetItem>(dataPoint.Mnemonic + _mnemonicMaxTsPostFix);
			}

			return null;
		}

		bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
		{
			if (item is IDataPoint dataPoint)
			{
				var minValueMnemonic = dataPoint.Mnemonic + _mnemonicMinTsPostFix;
				// Same lookup as GetMinValueItem; a null result means the companion does not
				// exist.
				return item.Instances.GetByMnemonic<IParameterSetItem>(minValueMnemonic) != null;
			}

			return false;
		}

		bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
		{
			if (item is IDataPoint dataPoint)
			{
				var maxValueMnemonic = dataPoint.Mnemonic + _mnemonicMaxTsPostFix;
				return item.Instances.GetByMnemonic<IParameterSetItem>(maxValueMnemonic) != null;
			}

			return false;
		}

		bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
		{
			return item.GetMnemonic().EndsWith(_mnemonicMinTsPostFix);
		}

		bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
		{
			return item.GetMnemonic().EndsWith(_mnemonicMaxTsPostFix);
		}
	}
}

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	/// <summary>
	/// Chooses whether the extra breaker-availability check runs during validation.
	/// </summary>
	public interface ISentron3VADeviceActionConfiguration
	{
		bool IsConnectToGhost { get; }
	}

	public class Sentron3VADeviceActionConfigurationDefault : ISentron3VADeviceActionConfiguration
	{
		bool ISentron3VADeviceActionConfiguration.IsConnectToGhost
		{
			get
			{
				// With this default the ghost check is never queued.
				return true;
			}
		}
	}

	/// <summary>
	/// Validates that the connected breaker is the one configured in the project before other
	/// actions proceed.
	/// </summary>
	[DeviceAction("Default")]
	public class Sentron3VADeviceAction : DeviceAction
	{
		private readonly ISentron3VADeviceActionConfiguration _configuration;

		public Sentron3VADeviceAction(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration) : base(environment)
		{
			_configuration = configuration;
		}

		protected override Task DeviceValidationAsync(DeviceActionContext context)
		{
			context.Queue.Insert(ValidateCanConnectAsync, ValidateConfigurationAsync);

			// A null configuration behaves like connecting to a ghost, so the availability check
			// is skipped.
			if (_configuration != null && !_configuration.IsConnectToGhost)
			{
				context.Queue.Insert(ValidateGhostAsync);
			}

			context.Queue.Continue();

			return Task.CompletedTask;
		}

		private async Task ValidateCanConnectAsync(DeviceActionContext context)
		{
			var im0Data = await context.ReadDataPointAsync<Im0Data>(Sentron3VADataPointMnemonics.Im0DataBreaker).ConfigureAwait(false);
			// Only the first 12 characters of the order id serve as order number, while the full
			// id goes to the helpers that derive market, frame size, ETU type, rated current,
			// poles and breaking capacity.
			context.DeviceInformation.OrderNumber = im0Data.OrderId.SubstringSafe(0, 12);
			context.DeviceInformation.Add("Market", Sentron3VAOrderNumber.GetMarket(im0Data.OrderId));
			context.DeviceInformation.Add("FrameSize", Sentron3VAOrderNumber.GetFrameSize(im0Data.OrderId));
			context.DeviceInformation.Add("EtuType", Sentron3VAOrderNumber.GetEtuType(im0Data.OrderId));
			context.DeviceInformation.Add("In", Sentron3VAOrderNumber.GetIn(im0Data.OrderId));
			context.DeviceInformation.Add("Poles", Sentron3VAOrderNumber.GetPoles(im0Data.OrderId));
			context.DeviceInformation.Add("Aic", Sentron3VAOrderNumber.GetBreakingCapacityClass(im0Data.OrderId));
			context.DeviceInformation.FirmwareVersion = im0Data.SoftwareRevision;

			// An unknown order number reports an error and returns without calling Continue.
			var isValid = (await Sentron3VA.GetVariantsAsync().ConfigureAwait(false)).IsValidOrderNumber(context.DeviceInformation.OrderNumber);
			if (!isValid)
			{
				FeedbackErrorUnknownOrderNumber(context);
				return;
			}

			var device = (IParameterSetContainer)context.Device;
			var deviceProperties = await device.GetPropertiesAsync().ConfigureAwait(false);
			// The serial number stored in the project properties, trimmed before comparison.
			var serialNumber = deviceProperties.Get<IStorageItem>(Sentron3VADataPointMnemonics.SerialNumberBreaker).Value.ToString().Trim();

			// A mismatch is reported only when both serial numbers are non-empty; an empty one on
			// either side skips the check, and the step still continues.
			if (serialNumber.IsNotNullOrEmpty() && im0Data.SerialNumber.IsNotNullOrEmpty() && serialNumber != im0Data.SerialNumber)
			{
				FeedbackErrorSerialNumberMismatch(context, serialNumber, im0Data.SerialNumber);
			}

			context.Queue.Continue();
		}

		private async Task ValidateConfigurationAsync(DeviceActionContext context)
		{
			// The communication module is optional; when it cannot be read im0Data is null and a
			// null order id is passed on.
			var im0Data = await context.TryReadDataPointAsync<Im0Data>(Sentron3VADataPointMnemonics.Im0DataCom).ConfigureAwait(false);
			context.DeviceInformation.Add("Configuration/Com", Sentron3VAOrderNumber.GetComModuleValueMember(im0Data?.OrderId));
			if (im0Data != null)
			{
				// Version.ToString(2) keeps major and minor, so a revision read as 1.2.3 is stored
				// as "1.2".
				context.DeviceInformation.Add("FirmwareCom", im0Data.SoftwareRevision.ToVersion().ToString(2));
			}

			var values = await context.ReadDataPointsAsync(
				Sentron3VADataPointMnemonics.XfbTypeAfb,
				Sentron3VADataPointMnemonics.XfbTypeEfb,
				Sentron3VADataPointMnemonics.RcdStatus,
				Sentron3VADataPointMnemonics.PidoAvailable,
				Sentron3VADataPointMnemonics.SeoStatus).ConfigureAwait(false);
			// EFB takes precedence: EFB present gives 1, otherwise AFB present gives 2, neither
			// gives 0.
			context.DeviceInformation.Add("Configuration/xfb", values.GetBoolValue(Sentron3VADataPointMnemonics.XfbTypeEfb) ? 1 : values.GetBoolValue(Sentron3VADataPointMnemonics.XfbTypeAfb) ? 2 : 0);
			// Any value for RCD_STATUS counts as present, whatever that value is.
			context.DeviceInformation.Add("Configuration/Rcd", values.HasValue("RCD_STATUS") ? 1 : 0);
			// Only a value of exactly 1 counts as available.
			context.DeviceInformation.Add("Configuration/Pido", values.GetUShortValue(Sentron3VADataPointMnemonics.PidoAvailable) == 1 ? 1 : 0);
			// A state of 65535 (UInt16.MaxValue) yields 0; any other value yields 1.
			context.DeviceInformation.Add("Configuration/Seo", values.GetUShortValue(Sentron3VADataPointMnemonics.SeoStatus) == UInt16.MaxValue ? 0 : 1);

			// Each key added above is checked against the project property of the same name.
			var validate = context.DeviceInformation.Validate();
			var properties = await ((IParameterSetContainer)context.Device).GetPropertiesAsync().ConfigureAwait(false);
			validate.OrderNumber(properties.Get<IProperty>("MLFB"));
			validate.Property(properties.Get<IProperty>("Market"));
			validate.Property(properties.Get<IProperty>("FrameSize"));
			validate.Property(properties.Get<IProperty>("EtuType"));
			validate.Property(properties.Get<IProperty>("In"));
			validate.Property(properties.Get<IProperty>("Poles"));
			validate.Property(properties.Get<IProperty>("Aic"));
			validate.Firmware(properties.Get<IProperty>("Firmware"));
			validate.Property(properties.Get<IProperty>("Configuration/xfb"));
			validate.Property(properties.Get<IProperty>("Configuration/Rcd"));
			validate.Property(properties.Get<IProperty>("Configuration/Com"));
			validate.Property(properties.Get<IProperty>("Configuration/Pido"));
			validate.Property(properties.Get<IProperty>("Configuration/Seo"));
			validate.Property(properties.Get<IProperty>("FirmwareCom"));

			// The plant and location tags are added and validated only when the IM1 data point can
			// be read.
			var im1Data = await context.TryReadDataPointAsync<Im1Data>(Sentron3VADataPointMnemonics.Im1Data).ConfigureAwait(false);
			if (im1Data != null)
			{
				context.DeviceInformation.Add(Sentron3VADataPointMnemonics.Im1Data+ "_IM1_DATA_TAG_FUNKTION", im1Data.PlantIdentifier);
				context.DeviceInformation.Add(Sentron3VADataPointMnemonics.Im1Data + "_IM1_DATA_TAG_LOCATION", im1Data.LocationIdentifier);
				validate.Property(properties.Get<IProperty>(Sentron3VADataPointMnemonics.Im1Data +"_IM1_DATA_TAG_FUNKTION"));
				validate.Property(properties.Get<IProperty>(Sentron3VADataPointMnemonics.Im1Data +"_IM1_DATA_TAG_LOCATION"));
			}

			// Evaluates all collected comparisons against the project at once.
			validate.QueryDifferences(context);			
		}

		protected async Task ValidateGhostAsync(DeviceActionContext context)
		{
			// A null status means no breaker answers, and the exception ends validation.
			var profile = await context.ReadDataPointAsync<BreakerProfileStatus>("BREAKER_PROFILE_STATUS").ConfigureAwait(false);
			if (profile == null)
			{
				throw new Exception("Breaker is not available");
			}

			context.Queue.Continue();
		}
	}

	/// <summary>
	/// Data point mnemonics read during validation; SerialNumberBreaker names the serial-number
	/// member of the IM0 breaker data.
	/// </summary>
	internal static class Sentron3VADataPointMnemonics
	{
		public const string Im0DataBreaker = "IDENT_BREAKER_IM0_DATA_ORIG";
		public const string Im0DataCom = "COM_ACC_IM0_DATA";
		public const string Im1Data = "IDENT_BREAKER_IM1_DATA";
		public const string XfbTypeAfb = "AFB_AVAILABLE";
		public const string XfbTypeEfb = "EFB_AVAILABLE";
		public const string RcdStatus = "RCD_STATUS";
		public const string PidoAvailable = "PIDO_AVAILABLE_Link";
		public const string SeoStatus = "SEO_STATE";
		public const string SerialNumberBreaker = "IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber";
	}

	/// <summary>
	/// Writes a prepared set of parameter values and reports each written address back to the
	/// caller.
	/// </summary>
	[DeviceAction("WriteParameters")]
	public class WriteParameterDeviceAction : Sentron3VADeviceAction, IWriteParametersDeviceActionInit, IProgress<IDataPointAddress>
	{
		/// <summary>
		/// Address/value pairs, filled by AddRange, which must run before ExecuteAsync.
		/// </summary>
		private (IDataPointAddress address, object value)[] _dataPoints;
		private Action<IDataPointAddress> _progressCallback;

		public WriteParameterDeviceAction(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration) : base(environment, configuration)
		{
		}

		void IWriteParametersDeviceActionInit.AddRange(IReadOnlyCollection<IDataPointAddress> dataPoints)
		{
			_dataPoints = this.GetPropertyValues(dataPoints).ToArray();
		}

		void IWriteParametersDeviceActionInit.SetCallback(Action<IDataPointAddress> callback)
		{
			_progressCallback = callback;
		}

		protected override async Task ExecuteAsync(DeviceActionContext context)
		{
			var service = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

			// Passing this as the progress sink routes each written address to the registered
			// callback.
			await service.WriteDataPointsAsync(context.Communication, _dataPoints, this, context.CancellationToken).ConfigureAwait(false);

			context.Queue.Continue();
		}

		void IProgress<IDataPointAddress>.Report(IDataPointAddress address)
		{
			// With no callback set, progress reports are dropped.
			_progressCallback?.Invoke(address);
		}
	}

	/// <summary>
	/// Re-sends the blinking command about once per second until the stop token or the action's
	/// cancellation token is cancelled.
	/// </summary>
	[DeviceAction("SetBlinkingMode")]
	public class SetBlinkingMode : Sentron3VADeviceAction, ISetBlinkingModeDeviceActionInit
	{
		private CancellationToken _token;
		private ICommand _command;
		private ICommunicationFeatureDataPoints _dataPointsFeature;
		private CancellationTokenSource _cts;

		public SetBlinkingMode(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration) : base(environment, configuration)
		{
		}

		protected override async Task ExecuteAsync(DeviceActionContext context)
		{
			// Without a caller token a one-second timeout source is created, so repetition stops
			// after about one second.
			if (_token == CancellationToken.None)
			{
				_cts = new CancellationTokenSource(TimeSpan.FromSeconds(1));
				_token = _cts.Token;
			}
			_dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

			var commands = await ((IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false);
			_command = commands.Get<ICommand>("SetBlinkingMode");

			context.Queue.Insert(SendBlinkingCommandAsync);
			context.Queue.Continue();
		}
		protected override Task FinalizeAsync(DeviceActionContext context)
		{
            // _cts is null when the caller supplied the stop token, so only a self-created source
            // is disposed.
            _cts?.Dispose();
			return base.FinalizeAsync(context);
		}

		/// <summary>
		/// Must be set before ExecuteAsync; otherwise the one-second timeout applies.
		/// </summary>
		CancellationToken ISetBlinkingModeDeviceActionInit.StopBlinkingToken
		{
			set
			{
				_token = value;
			}
		}

		private async Task SendBlinkingCommandAsync(DeviceActionContext context)
		{
			if (!context.CancellationToken.IsCancellationRequested && !_token.IsCancellationRequested)
            {
				await _dataPointsFeature.WriteDataPointAsync<ICommandValue>(context.Communication, _command, _command.GetCommandValue(), context.CancellationToken).ConfigureAwait(false);

				// The delay is not awaited; after one second its continuation re-inserts this step
				// and advances the queue, so this method returns without calling Continue itself.
				Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(t =>
				{
					context.Queue.Insert(SendBlinkingCommandAsync);
					context.Queue.Continue();
				});
				return;
			}
			// Once either token is cancelled the loop ends and the queue moves on normally.
			context.Queue.Continue();
		}
	}

	/// <summary>
	/// Forwards the archive provider's error and interval streams to subscribers obtained through
	/// the init interface.
	/// </summary>
	[DeviceAction("StartArchiveService")]
	public class StartArchiveService : Sentron3VADeviceAction, IStartArchiveServiceDeviceActionInit
	{
		private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
		private readonly ForwardObservable<ArchiveValues> _entry = new ForwardObservable<ArchiveValues>();

		public StartArchiveService(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration) : base(environment, configuration)
		{
		}

		IObservable<IConnectionError> IStartArchiveServiceDeviceActionInit.WhenErrorOccured()
		{
			return _error;
		}

		IObservable<ArchiveValues> IStartArchiveServiceDeviceActionInit.WhenIntervalElapsed()
		{
			return _entry;
		}

		protected override Task ExecuteAsync(DeviceActionContext context)
		{
			var archiveDataProvider = context.Device.GetService<IArchiveDataProvider>();
			_error.SubscribeTo(archiveDataProvider.WhenErrorOccured());
			_entry.SubscribeTo(archiveDataProvider.WhenIntervalElapsed());
			// ConnectAsync is not awaited; ExecuteAsync returns at once and the queue continues
			// with the finished connection task.
			archiveDataProvider.ConnectAsync(context.UserCancellationToken).ContinueWith(t => context.Queue.Continue(t)).ConfigureAwait(false);

			return Task.CompletedTask;
		}
	}

	/// <summary>
	/// Forwards the monitoring provider's error, breaker status and message streams to subscribers
	/// obtained through the init interface.
	/// </summary>
	[DeviceAction("StartDeviceMonitoringService")]
	public class StartDeviceMonitoringService : Sentron3VADeviceAction, IStartDeviceMonitoringServiceDeviceActionInit
	{
		private readonly ForwardObservable<IConnectionError> _error = new ForwardObservable<IConnectionError>();
		private readonly ForwardObservable<BreakerStatus> _status = new ForwardObservable<BreakerStatus>();
		private readonly ForwardObservable<IMessageLogEntry> _entry = new ForwardObservable<IMessageLogEntry>();

		public StartDeviceMonitoringService(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration) : base(environment, configuration)
		{
		}

		IObservable<IConnectionError> IStartDeviceMonitoringServiceDeviceActionInit.WhenErrorOccured()
		{
			return _error;
		}

		IObservable<BreakerStatus> IStartDeviceMonitoringServiceDeviceActionInit.WhenBreakerStatusUpdated()
		{
			return _status;
		}

		IObservable<IMessageLogEntry> IStartDeviceMonitoringServiceDeviceActionInit.WhenMessageArrived()
		{
			return _entry;
		}

		protected override Task ExecuteAsync(DeviceActionContext context)
		{
			var deviceMonitoringDataProvider = context.Device.GetService<IDeviceMonitoringDataProvider>();
			_error.SubscribeTo(deviceMonitoringDataProvider.WhenErrorOccured());
			_status.SubscribeTo(deviceMonitoringDataProvider.WhenBreakerStatusUpdated());
			_entry.SubscribeTo(deviceMonitoringDataProvider.WhenMessageArrived());
			// As with the archive service, the queue advances only when the connection task
			// completes, and the provider receives the whole context.
			deviceMonitoringDataProvider.ConnectAsync(context).ContinueWith(t => context.Queue.Continue(t)).ConfigureAwait(false);

			return Task.CompletedTask;
		}
	}

}
