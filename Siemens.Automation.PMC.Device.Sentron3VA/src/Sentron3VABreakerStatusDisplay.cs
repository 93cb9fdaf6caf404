/*
 * A breaker status display for this device type that takes its state from two registered data
 * points. Each handler updates its property only when the change set holds a value for that data
 * point. Otherwise the previous state stays. The release reason text is built from a drop-down
 * list lookup and resolved per culture.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class Sentron3VABreakerStatusDisplay : BreakerStatusDisplay
	{
		protected override TypeId TypeId => Sentron3VA.TypeId;
		protected override IEnumerable<String> GetDataPointsNamesToRegister()
		{
			yield return "BREAKER_PROFILE_STATUS";
			yield return "PIDO_AVAILABLE_Link";
		}

		protected override void GetBreakerProfileStatus(ChangedValues values)
		{
			if (values.Values.HasValue("BREAKER_PROFILE_STATUS"))
			{
				BreakerProfileStatus = values.Values.GetStructure<BreakerProfileStatus>("BREAKER_PROFILE_STATUS");
			}
		}

		protected override void GetIsDrawOutPresent(ChangedValues values)
		{
			if (values.Values.HasValue("PIDO_AVAILABLE_Link"))
			{
				IsDrawOutPresent = values.Values.GetBoolValue("PIDO_AVAILABLE_Link");
			}
		}

		protected override void GetReleaseReasonText(ChangedValues values)
		{
			if (values.Values.HasValue("BREAKER_PROFILE_STATUS"))
			{
				var ddl = ParameterSet.DropDownCollectionTree.Get<Core.ParameterSet.DropDownList>("BREAKER_RELEASE_REASONS");
				var breakerProfileStatus = values.Values.GetStructure<BreakerProfileStatus>("BREAKER_PROFILE_STATUS");
				// The enum release reason is cast to int and then turned into a string key; for
				// example, a reason with value 3 looks up the entry "3". The lambda runs for each
				// requested culture, so the text is translated when it is read.
				ReleaseReasonText = new CultureInfoString(c => ddl.GetTextByValue(((int)breakerProfileStatus.ReleaseReason).ToString(), c));
			}
		}
	}
}
