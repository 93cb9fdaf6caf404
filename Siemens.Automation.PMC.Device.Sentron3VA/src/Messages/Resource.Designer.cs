namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Automation.PMC.Device.Sentron3VA.Messages.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ArcFlashModeActive
        {
            get { return ResourceManager.GetString("ArcFlashModeActive", resourceCulture); }
        }

        internal static string ArcFlashModeActiveInactive
        {
            get { return ResourceManager.GetString("ArcFlashModeActiveInactive", resourceCulture); }
        }

        internal static string ArcFlashModeAFBState
        {
            get { return ResourceManager.GetString("ArcFlashModeAFBState", resourceCulture); }
        }

        internal static string ArcFlashModeInactive
        {
            get { return ResourceManager.GetString("ArcFlashModeInactive", resourceCulture); }
        }

        internal static string ArcFlashModeInactiveActive
        {
            get { return ResourceManager.GetString("ArcFlashModeInactiveActive", resourceCulture); }
        }

        internal static string ArcFlashModeParameter
        {
            get { return ResourceManager.GetString("ArcFlashModeParameter", resourceCulture); }
        }

        internal static string CurrentGF
        {
            get { return ResourceManager.GetString("CurrentGF", resourceCulture); }
        }

        internal static string CurrentL1
        {
            get { return ResourceManager.GetString("CurrentL1", resourceCulture); }
        }

        internal static string CurrentL2
        {
            get { return ResourceManager.GetString("CurrentL2", resourceCulture); }
        }

        internal static string CurrentL3
        {
            get { return ResourceManager.GetString("CurrentL3", resourceCulture); }
        }

        internal static string CurrentN
        {
            get { return ResourceManager.GetString("CurrentN", resourceCulture); }
        }

        internal static string EventArcFlashProtectionChanged
        {
            get { return ResourceManager.GetString("EventArcFlashProtectionChanged", resourceCulture); }
        }

        internal static string EventArcFlashProtectionRemainsActive
        {
            get { return ResourceManager.GetString("EventArcFlashProtectionRemainsActive", resourceCulture); }
        }

        internal static string EventArcFlashProtectionRemainsInactive
        {
            get { return ResourceManager.GetString("EventArcFlashProtectionRemainsInactive", resourceCulture); }
        }

        internal static string EventBreakdownAuxiliaryPower
        {
            get { return ResourceManager.GetString("EventBreakdownAuxiliaryPower", resourceCulture); }
        }

        internal static string EventBreakdownCommunicationPower
        {
            get { return ResourceManager.GetString("EventBreakdownCommunicationPower", resourceCulture); }
        }

        internal static string EventBreakerActivated
        {
            get { return ResourceManager.GetString("EventBreakerActivated", resourceCulture); }
        }

        internal static string EventBreakerActivatedWithId
        {
            get { return ResourceManager.GetString("EventBreakerActivatedWithId", resourceCulture); }
        }

        internal static string EventBreakerConfigConfirm
        {
            get { return ResourceManager.GetString("EventBreakerConfigConfirm", resourceCulture); }
        }

        internal static string EventBreakerConfigExclude
        {
            get { return ResourceManager.GetString("EventBreakerConfigExclude", resourceCulture); }
        }

        internal static string EventBreakerConfigExcludeWithId
        {
            get { return ResourceManager.GetString("EventBreakerConfigExcludeWithId", resourceCulture); }
        }

        internal static string EventBreakerConfigInclude
        {
            get { return ResourceManager.GetString("EventBreakerConfigInclude", resourceCulture); }
        }

        internal static string EventBreakerConfigIncludeWithId
        {
            get { return ResourceManager.GetString("EventBreakerConfigIncludeWithId", resourceCulture); }
        }

        internal static string EventBreakerConfigInvalid
        {
            get { return ResourceManager.GetString("EventBreakerConfigInvalid", resourceCulture); }
        }

        internal static string EventBreakerDeactivated
        {
            get { return ResourceManager.GetString("EventBreakerDeactivated", resourceCulture); }
        }

        internal static string EventBreakerDeactivatedWithId
        {
            get { return ResourceManager.GetString("EventBreakerDeactivatedWithId", resourceCulture); }
        }

        internal static string EventBreakerImageAdded
        {
            get { return ResourceManager.GetString("EventBreakerImageAdded", resourceCulture); }
        }

        internal static string EventBreakerImageAddedWithId
        {
            get { return ResourceManager.GetString("EventBreakerImageAddedWithId", resourceCulture); }
        }

        internal static string EventBreakerImageDeleted
        {
            get { return ResourceManager.GetString("EventBreakerImageDeleted", resourceCulture); }
        }

        internal static string EventBreakerImageDeletedWithId
        {
            get { return ResourceManager.GetString("EventBreakerImageDeletedWithId", resourceCulture); }
        }

        internal static string EventBreakerSwitchedOff
        {
            get { return ResourceManager.GetString("EventBreakerSwitchedOff", resourceCulture); }
        }

        internal static string EventBreakerSwitchedOn
        {
            get { return ResourceManager.GetString("EventBreakerSwitchedOn", resourceCulture); }
        }

        internal static string EventComEstablished
        {
            get { return ResourceManager.GetString("EventComEstablished", resourceCulture); }
        }

        internal static string EventConfigurationChanged
        {
            get { return ResourceManager.GetString("EventConfigurationChanged", resourceCulture); }
        }

        internal static string EventDeviceStart
        {
            get { return ResourceManager.GetString("EventDeviceStart", resourceCulture); }
        }

        internal static string EventDeviceTimeChanged
        {
            get { return ResourceManager.GetString("EventDeviceTimeChanged", resourceCulture); }
        }

        internal static string EventDeviceTimeSyncFailed
        {
            get { return ResourceManager.GetString("EventDeviceTimeSyncFailed", resourceCulture); }
        }

        internal static string EventDeviceUpdateModeEntered
        {
            get { return ResourceManager.GetString("EventDeviceUpdateModeEntered", resourceCulture); }
        }

        internal static string EventDeviceUpdateModeLeftAborted
        {
            get { return ResourceManager.GetString("EventDeviceUpdateModeLeftAborted", resourceCulture); }
        }

        internal static string EventDeviceUpdateModeLeftConfirmed
        {
            get { return ResourceManager.GetString("EventDeviceUpdateModeLeftConfirmed", resourceCulture); }
        }

        internal static string EventDipsUnknownBlock
        {
            get { return ResourceManager.GetString("EventDipsUnknownBlock", resourceCulture); }
        }

        internal static string EventDrawOutPositionChanged
        {
            get { return ResourceManager.GetString("EventDrawOutPositionChanged", resourceCulture); }
        }

        internal static string EventHkiCom060OverCurrent
        {
            get { return ResourceManager.GetString("EventHkiCom060OverCurrent", resourceCulture); }
        }

        internal static string EventHkiCom800CrcFwFail
        {
            get { return ResourceManager.GetString("EventHkiCom800CrcFwFail", resourceCulture); }
        }

        internal static string EventLimitViolationLowerThreshold
        {
            get { return ResourceManager.GetString("EventLimitViolationLowerThreshold", resourceCulture); }
        }

        internal static string EventLimitViolationLowerThresholdEnd
        {
            get { return ResourceManager.GetString("EventLimitViolationLowerThresholdEnd", resourceCulture); }
        }

        internal static string EventLimitViolationUpperThreshold
        {
            get { return ResourceManager.GetString("EventLimitViolationUpperThreshold", resourceCulture); }
        }

        internal static string EventLimitViolationUpperThresholdEnd
        {
            get { return ResourceManager.GetString("EventLimitViolationUpperThresholdEnd", resourceCulture); }
        }

        internal static string EventResetEventLog
        {
            get { return ResourceManager.GetString("EventResetEventLog", resourceCulture); }
        }

        internal static string EventResetExtremaAll
        {
            get { return ResourceManager.GetString("EventResetExtremaAll", resourceCulture); }
        }

        internal static string EventResetExtremaOne
        {
            get { return ResourceManager.GetString("EventResetExtremaOne", resourceCulture); }
        }

        internal static string EventResetToFactorySettings
        {
            get { return ResourceManager.GetString("EventResetToFactorySettings", resourceCulture); }
        }

        internal static string EventResetWithoutCommunication
        {
            get { return ResourceManager.GetString("EventResetWithoutCommunication", resourceCulture); }
        }

        internal static string EventTripRcdIdn
        {
            get { return ResourceManager.GetString("EventTripRcdIdn", resourceCulture); }
        }

        internal static string EventTripRcdTestBtn
        {
            get { return ResourceManager.GetString("EventTripRcdTestBtn", resourceCulture); }
        }

        internal static string EventTripRcdTestRemote
        {
            get { return ResourceManager.GetString("EventTripRcdTestRemote", resourceCulture); }
        }

        internal static string EventTripRcdTestRemoteCom
        {
            get { return ResourceManager.GetString("EventTripRcdTestRemoteCom", resourceCulture); }
        }

        internal static string EventUndervoltageAuxiliaryPower
        {
            get { return ResourceManager.GetString("EventUndervoltageAuxiliaryPower", resourceCulture); }
        }

        internal static string EventUndervoltageCommunicationPower
        {
            get { return ResourceManager.GetString("EventUndervoltageCommunicationPower", resourceCulture); }
        }

        internal static string General
        {
            get { return ResourceManager.GetString("General", resourceCulture); }
        }

        internal static string L1Conductor
        {
            get { return ResourceManager.GetString("L1Conductor", resourceCulture); }
        }

        internal static string L2Conductor
        {
            get { return ResourceManager.GetString("L2Conductor", resourceCulture); }
        }

        internal static string L3Conductor
        {
            get { return ResourceManager.GetString("L3Conductor", resourceCulture); }
        }

        internal static string LimitNumber
        {
            get { return ResourceManager.GetString("LimitNumber", resourceCulture); }
        }

        internal static string Measurement
        {
            get { return ResourceManager.GetString("Measurement", resourceCulture); }
        }

        internal static string NConductor
        {
            get { return ResourceManager.GetString("NConductor", resourceCulture); }
        }

        internal static string No
        {
            get { return ResourceManager.GetString("No", resourceCulture); }
        }

        internal static string Off
        {
            get { return ResourceManager.GetString("Off", resourceCulture); }
        }

        internal static string On
        {
            get { return ResourceManager.GetString("On", resourceCulture); }
        }

        internal static string Parameter
        {
            get { return ResourceManager.GetString("Parameter", resourceCulture); }
        }

        internal static string TestTrip
        {
            get { return ResourceManager.GetString("TestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeNoTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeNoTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeNoTripIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeNoTripIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripGroundFault
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripGroundFault", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripGroundFaultARCFlashMode
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripGroundFaultARCFlashMode", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripInstantaneous
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripInstantaneous", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripInstantaneousARCFlashMode
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripInstantaneousARCFlashMode", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripInstantaneousARCFlashModeIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripInstantaneousARCFlashModeIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripInstantaneousIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripInstantaneousIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripLongTime
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripLongTime", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripLongTimeIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripLongTimeIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripLongTimeNeutralConductor
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripLongTimeNeutralConductor", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPBlockingProtection
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPBlockingProtection", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPBlockingProtectionIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPBlockingProtectionIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPLongTime
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPLongTime", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPLongTimeIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPLongTimeIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPPhaseLoss
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPPhaseLoss", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPPhaseLossIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPPhaseLossIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPUnderLoadProtection
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPUnderLoadProtection", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripMPUnderLoadProtectionIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripMPUnderLoadProtectionIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripOvertemperature
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripOvertemperature", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripRCD
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripRCD", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripRCDRemoteTest
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripRCDRemoteTest", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripRCDRemoteTestCommunication
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripRCDRemoteTestCommunication", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripRCDTestButton
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripRCDTestButton", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripReasonUnknown
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripReasonUnknown", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripReasonUnknownIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripReasonUnknownIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripShortTime
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripShortTime", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripShortTimeIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripShortTimeIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeTripTransformerTestTripIsTestTrip
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeTripTransformerTestTripIsTestTrip", resourceCulture); }
        }

        internal static string TripLogReasonCausationTypeUnknown
        {
            get { return ResourceManager.GetString("TripLogReasonCausationTypeUnknown", resourceCulture); }
        }

        internal static string Unknown
        {
            get { return ResourceManager.GetString("Unknown", resourceCulture); }
        }

        internal static string UnknownBreakerId
        {
            get { return ResourceManager.GetString("UnknownBreakerId", resourceCulture); }
        }

        internal static string UnknownValue
        {
            get { return ResourceManager.GetString("UnknownValue", resourceCulture); }
        }

        internal static string Yes
        {
            get { return ResourceManager.GetString("Yes", resourceCulture); }
        }
    }
}
