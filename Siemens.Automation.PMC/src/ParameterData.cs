/*
 * Builds the parameter list for a device's view. It walks the device's parameter tree, formats
 * each visible property's project value, and records it with its category and '@'-joined path.
 * InitDataAsync rebuilds the full Parameters and AllPollables lists; GetDataAsync finds one
 * property by name anywhere in the tree and slots it into the existing lists after its preceding
 * sibling. FormatterFactory picks the formatter by value format, and FormatterHelper checks
 * numeric input against a property's limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core;
using System.Globalization;

namespace Siemens.Automation.PMC
{
	/// <summary>
	/// One row per property: the project value, the online value from the device, and IsChanged,
	/// which tracks whether the two differ.
	/// </summary>
	public class ParameterDataItem
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string CategoryKey { get; set; }

		private string _pathToDisplayText;
		private string _projectValue;
		private string _onlineValue;

		//Projektwert
		public string ProjectValue
		{
			get
			{
				if (!string.IsNullOrEmpty(_projectValue))
				{
					return _projectValue.Trim();
				}
				return string.Empty;
			}
			// Stored trimmed. While no online value exists the row never counts as changed;
			// otherwise it is changed when the two values differ.
			set
			{
				_projectValue = value.Trim();
				if (string.IsNullOrEmpty(OnlineValue))
				{
					IsChanged = false;
					return;
				}
				if (OnlineValue != value.Trim())
				{
					IsChanged = true;
					return;
				}
				IsChanged =  false;
			}

		}
		public string OnlineValue						//Löst IsChanged für die Kachel bzw das ViewItem aus
		{
			get
			{
				if (!string.IsNullOrEmpty(_onlineValue))
				{
					return _onlineValue.Trim();
				}
				return string.Empty;
			}
			set
			{
				_onlineValue = value;
               IsChanged = ProjectValue != value;
			}
		}

		public string PathDisplayText
		{
			// Path parts are stored joined by '@' and shown joined by '/'.
			get { return _pathToDisplayText.Replace("@", "/"); }
			set { _pathToDisplayText = value; }
		}

		public string LastPropertyName { get; set; }

		public string OnlineValueForStorage { get; set; }
		public bool RefreshRequired { get; set; }

		public string DisplayText { get; set; }

		public bool IsChanged { get; private set; } //Erkennung, ob Werte geändert wurde
		public bool IsReadOnly { get; set; }

		public IPollable Pollable => ParameterSetItem as IPollable;
		public bool IsQualityValue { get; set; }
		public IParameterSetItem ParameterSetItem { get; set; }
	}

	public class ParameterData : ICockpitData
	{
		private readonly IDevice _Device;

		public IList<ParameterDataItem> Parameters { get; private set; } = new List<ParameterDataItem>();
		public IList<IPollable> AllPollables { get; private set; } = new List<IPollable>();

		public ParameterData(IDevice device)
		{
			_Device = device;
		}

		/// <summary>
		/// Starts fresh lists on each call, so repeated calls don't duplicate rows; only visible
		/// root items are walked, and each one's text starts the path.
		/// </summary>
		public async Task InitDataAsync()
		{
			Parameters = new List<ParameterDataItem>();
			AllPollables = new List<IPollable>();

			foreach (var p in _Device.Properties.GetRootItems<IParameterSetItem>())
			{
				if (await p.IsVisibleAsync())
				{
					string path = p.GetText(CultureInfo.CurrentCulture);
					await ParseAsync(p, path);
				}
			}
		}

		/// <summary>
		/// Walks every root item, visible or not, and stops at the first match; the found row is
		/// created and then repositioned by UpdateCollections.
		/// </summary>
		public async Task<ParameterDataItem> GetDataAsync(string  propertyName)
		{
			foreach (var p in _Device.Properties.GetRootItems<IParameterSetItem>())
			{
				string path = p.GetText(CultureInfo.CurrentCulture);
				ParameterDataItem pdataItem = await ParseForGetDataAsync(propertyName, p, path);
				if (pdataItem != null)
				{
					UpdateCollections(pdataItem);
					return pdataItem;
				}
			}

			return null;
		}

		private void UpdateCollections(ParameterDataItem result)
		{
	
			// Items with no predecessor name are appended; items already present by name are
			// skipped.
			this.Parameters.Remove(result);
			if (result.LastPropertyName.IsNotNullOrEmpty() && Parameters.All(x => x.Name != result.Name))
			{
				// The row goes right after its preceding sibling; if that sibling is not in the
				// list, it goes to the end.
				int indexNamePropertyToAddNew = ((List<ParameterDataItem>)this.Parameters).FindIndex(x => x.Name == result.LastPropertyName);
				if (indexNamePropertyToAddNew != -1)
				{
					this.Parameters.Insert(indexNamePropertyToAddNew + 1, result);
				}
				else
				{
					this.Parameters.Add(result);
				}
			}
			else if (Parameters.All(x => x.Name != result.Name))
			{
				this.Parameters.Add(result);
			}

			// Pollables are placed only when a predecessor name exists; otherwise AllPollables is
			// left untouched.
			if (result.Pollable != null && result.LastPropertyName.IsNotNullOrEmpty() && AllPollables.All(x=>x.Name != result.Name))
			{
				int indexNamePropertyToAddNewPollable = ((List<IPollable>)this.AllPollables).FindIndex(x => x.Name == result.LastPropertyName);
				if (indexNamePropertyToAddNewPollable != -1)
				{
					this.AllPollables.Insert(indexNamePropertyToAddNewPollable + 1, result.Pollable);
				}
				else
				{
					this.AllPollables.Add(result.Pollable);
				}
			}
		}

		/// <summary>
		/// Depth-first walk of visible children: each property becomes a row, pollable ones are
		/// also collected, and every child is descended into with its text appended to the path.
		/// </summary>
		private async Task<ParameterDataItem> ParseAsync(IParameterSetItem parentItem, string path)
		{
			string lastItemName = null;
			foreach(var item in await parentItem.GetVisibleChildrenAsync<IParameterSetItem>())
			{
				if (await item.IsVisibleAsync())
				{
				    var property = item as IProperty;
				    if (property != null)
				    {
				        CreateParameterDataItem(path, item, property, lastItemName);

				        if (item is IPollable p)
				        {
				            AllPollables.Add(p);
				        }
				    }

				    var p1FollowingText = new StringBuilder(path);
				    p1FollowingText.Append("@");
					p1FollowingText.Append(item.GetText(CultureInfo.CurrentCulture));
					
					ParameterDataItem result = await ParseAsync(item, p1FollowingText.ToString());
					if (result != null)
					{
						return result;
					}
					// The name of the last visible child visited becomes the predecessor of the
					// next sibling's row.
					lastItemName = item.Name;
				}
			}

			return null;
		}

		/// <summary>
		/// Searches all children, not only visible ones. lastItemName holds the previous sibling's
		/// name, so the found row knows where it is to be placed. An item with the right name that
		/// is not a property is skipped.
		/// </summary>
		private async Task<ParameterDataItem> ParseForGetDataAsync(string propertyName, IParameterSetItem parentItem, string path)
		{
			string lastItemName = null;
			foreach (var item in parentItem)
			{
				if (item.Name != propertyName)
				{
					var pathBuilder = new StringBuilder(path);
					pathBuilder.Append("@");
					pathBuilder.Append(item.GetText(CultureInfo.CurrentCulture));

					ParameterDataItem result = await ParseForGetDataAsync(propertyName, item, pathBuilder.ToString());
					if (result != null)
					{
                        return result;
					}
				}
				else
				{
					if (item is IProperty ip)
					{
						return CreateParameterDataItem(path, item, ip, lastItemName, true);
					}
				}
				lastItemName = item.Name;
			}

			return null;
		}

		/// <summary>
		/// Appends the row to Parameters itself; the path is the parent's path. For example,
		/// "Cat@Sub@Leaf" gives category "Cat" and path text "Sub@Leaf", while a bare "Cat" falls
		/// back to "Cat" as path text.
		/// </summary>
		private ParameterDataItem CreateParameterDataItem(string path, IParameterSetItem item, IProperty property, string lastName = null, bool refreshRequired = false)
		{
			var formatter = FormatterFactory.GetFormatter(property);
			string formattedText = formatter.FormatProjectParameters();

			string catKey = path.Split('@')[0];
			string pathDisplayText = path.Substring(catKey.Count()).Trim('@');

			var parameterDataItem = new ParameterDataItem
			{
				CategoryKey = catKey,
				LastPropertyName = lastName,
				Name = property.Name,
				IsReadOnly = property.IsReadOnly(),
				DisplayText = item.GetText(CultureInfo.CurrentCulture),
				ProjectValue = formattedText,
				PathDisplayText = pathDisplayText.IsNullOrEmpty() ? catKey : pathDisplayText,
				ParameterSetItem = item,
				RefreshRequired = refreshRequired,
				Description = property.GetDescription(CultureInfo.CurrentUICulture)
			};
			Parameters.Add(parameterDataItem);
			return parameterDataItem;
		}
	}

	public static class FormatterFactory
	{
		/// <summary>
		/// Picks the formatter by value format; formats not listed get BaseFormatter.
		/// </summary>
		public static IFormatter GetFormatter(IProperty property)
		{
			switch (property.ValueFormat)
			{
				case ValueFormat.Bit:
					return new BitFormatter(property);
				case ValueFormat.UnsignedDezimal:
					return new UnsignedFormatter(property);
				case ValueFormat.SignedDezimal:
					return new IntegerFormatter(property);
				case ValueFormat.Real:
					return new FloatFormatter(property);
				case ValueFormat.DateTimeS7:
					return new DateTimeS7LocalFormatter(property);
				case ValueFormat.Text:
					return new TextFormatter(property);
				case ValueFormat.LocalDayLightSavingTime:
					return new DayLightSavingTimeFormatter(property);
				default:
					return new BaseFormatter(property);
			}
		}
	}
	
	public static class FormatterHelper
	{
		/// <summary>
		/// Parses in the current culture and checks the inclusive limits: with min 0 and max 100,
		/// "100" succeeds and "101" returns OutOfRange. On a successful parse, outValue is the
		/// number in the UI culture.
		/// </summary>
		public static PropertyValueValidationStatus TryGetValidParameterValue(IProperty property, string value, out string outValue)
		{
			if (!double.TryParse(value, out double number))
			{
				outValue = number.ToString(CultureInfo.InvariantCulture);

				return PropertyValueValidationStatus.InvalidValue;
			}

			bool isInValidRange = false;
			double min = Convert.ToDouble(property.MinValue.ToString(), CultureInfo.InvariantCulture);
			double max = Convert.ToDouble(property.MaxValue.ToString(), CultureInfo.InvariantCulture);
			if (number >= min && number <= max)
				isInValidRange = true;

			outValue = number.ToString(LanguageHandler.CurrentUiCulture);
			if (!isInValidRange)
			{
				return PropertyValueValidationStatus.OutOfRange;
			}

			return PropertyValueValidationStatus.Success;
		}
	}
}
