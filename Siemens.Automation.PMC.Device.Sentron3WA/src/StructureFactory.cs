/*
 * BssStatus holds nine breaker state flags and compares them by value. BssStatusStructureFactory
 * builds one from a big-endian byte array. It reads eight flags with ToBool arguments (3, 0) to
 * (3, 7), and OverTemperature with (2, 6). Sentron3WA.Configure registers the factory for both
 * Modbus protocols, so one decoding serves Ethernet and Bluetooth data.
 */
using System;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class BssStatus : IEquatable<BssStatus>
    {
        public bool ReadyToClose
        {
            get;
            set;
        }

        public bool SpringCharged
        {
            get;
            set;
        }

        public bool MainContactsAreOpen
        {
            get;
            set;
        }

        public bool Connected
        {
            get;
            set;
        }

        public bool Test
        {
            get;
            set;
        }

        public bool AuxiliaryRelease
        {
            get;
            set;
        }

        public bool BreakerTripped
        {
            get;
            set;
        }

        public bool SpringStorageInvalid
        {
            get;
            set;
        }

        public bool OverTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// Two instances are equal exactly when all nine flags match. A null argument is never
        /// equal.
        /// </summary>
        public bool Equals(BssStatus other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;

            return ReadyToClose == other.ReadyToClose &&
                   SpringCharged == other.SpringCharged &&
                   MainContactsAreOpen == other.MainContactsAreOpen &&
                   Connected == other.Connected &&
                   Test == other.Test &&
                   AuxiliaryRelease == other.AuxiliaryRelease &&
                   BreakerTripped == other.BreakerTripped &&
                   SpringStorageInvalid == other.SpringStorageInvalid &&
                   OverTemperature == other.OverTemperature;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            // An exact type match is required, so an instance of a derived class never equals a
            // plain BssStatus.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((BssStatus)obj);
        }

        public override int GetHashCode()
        {
            // Folds each flag by multiplying by 397 and XOR-ing the next flag, so equal flag sets
            // give equal hashes. With all flags false the result is 0.
            return (((((((ReadyToClose.GetHashCode() * 397 ^ SpringCharged.GetHashCode()) * 397 ^ MainContactsAreOpen.GetHashCode()) * 397 ^ Connected.GetHashCode()) * 397 ^ Test.GetHashCode()) * 397 ^ AuxiliaryRelease.GetHashCode()) * 397 ^ BreakerTripped.GetHashCode()) * 397 ^ SpringStorageInvalid.GetHashCode()) * 397 ^ OverTemperature.GetHashCode();
        }

        public static bool operator ==(BssStatus left, BssStatus right)
        {
            // The static object.Equals treats two nulls as equal and one null as unequal.
            // Otherwise it calls the virtual Equals override above.
            return Equals(left, right);
        }

        public static bool operator !=(BssStatus left, BssStatus right)
        {
            return !Equals(left, right);
        }
    }

    public class BssStatusStructureFactory : IStructureFactory
    {
        private readonly BigEndianByteArray _bytes;

        public BssStatusStructureFactory(BigEndianByteArray bytes)
        {
            this._bytes = bytes;
        }

        /// <summary>
        /// The "as T" conversion returns null for any T that a BssStatus cannot be converted to by
        /// reference.
        /// </summary>
        T IStructureFactory.Get<T>()
        {
            return new BssStatus()
            {
                ReadyToClose = _bytes.ToBool(3, 0),
                SpringCharged = _bytes.ToBool(3, 1),
                MainContactsAreOpen = _bytes.ToBool(3, 2),
                Connected = _bytes.ToBool(3, 3),
                Test = _bytes.ToBool(3, 4),
                AuxiliaryRelease = _bytes.ToBool(3, 5),
                BreakerTripped = _bytes.ToBool(3, 6),
                SpringStorageInvalid = _bytes.ToBool(3, 7),
                OverTemperature = _bytes.ToBool(2, 6)
            } as T;
        }
    }
}
