namespace Valvaren.Hrs
{
    #region Using

    using System;

    #endregion

    /// <summary>
    /// Provides helper services that determine information about serial numbers.
    /// </summary>
    public static class InstanceHelper
    {
        /// <summary>
        /// The invalid serial number value.
        /// </summary>
        public static long InvalidSerialNumber = 0;

        /// <summary>
        /// Determines an instance ID for a new instance.
        /// </summary>
        /// 
        /// <value>
        /// The <see cref="System.Int32"/> representing the instance ID for a new
        /// instance.
        /// </value>
        public static int NewInstanceId
        {
            // The counter starts at 0 and is pre-incremented, so the first id is 1. This keeps
            // serials from new instances away from InvalidSerialNumber, which is 0.
            get
            {
                uint uNextInstanceId;
                // The lock makes the read-increment-write on the counter atomic across threads, so
                // no two callers get the same id.
                lock (_LockObject)
                {
                    // The checked context throws OverflowException once the counter passes
                    // UInt32.MaxValue instead of wrapping back to 0.
                    uNextInstanceId = checked(++_InstanceIdCounter);
                }

                // Ids above Int32.MaxValue come out negative here. InstanceIdFromSerialNumber
                // recovers them, because the high 32 bits round-trip.
                return (int)uNextInstanceId;
            }
        }

        /// <summary>
        /// Gets a serial number for a new instance.
        /// </summary>
        /// 
        /// <value>
        /// The <see cref="System.Int64"/> representing the serial number of the
        /// new instance.
        /// </value>
        public static long NewSerialNumber
        {
            get
            {
                // Each call consumes a new instance id, so the serial's count part always starts
                // at 0.
                return NewSerialNumberFromInstanceId(NewInstanceId);
            }
        }

        /// <summary>
        /// Determines the serial number of the given instance ID.
        /// </summary>
        /// <param name="newInstanceId">The instance ID.</param>
        /// 
        /// <returns>
        /// The <see cref="System.Int64"/> representing the serial number of the
        /// given instance ID.
        /// </returns>
        public static long NewSerialNumberFromInstanceId(int newInstanceId)
        {
            long lSerialValue = newInstanceId;

            // The instance id occupies the high 32 bits and the count starts at 0 in the low 32
            // bits. For example, id 3 gives 0x0000000300000000.
            lSerialValue <<= 32;
            return lSerialValue;
        }

        /// <summary>
        /// Determines the serial number of the next state.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// 
        /// <returns>
        /// The <see cref="System.Int64"/> representing the serial number of the next
        /// state.
        /// </returns>
        public static long IncrementSerialNumber(long serialNumber)
        {
            // The count does not carry into the instance id. At the maximum count, it resets to 0
            // for the same instance, so 0x00000003FFFFFFFF becomes 0x0000000300000000.
            if (SerialNumberCountFromSerialNumber(serialNumber) == UInt32.MaxValue)
            {
                return NewSerialNumberFromInstanceId(InstanceIdFromSerialNumber(serialNumber));
            }

            // This is safe from carry because the count is known to be below UInt32.MaxValue at
            // this point.
            return serialNumber + 1;
        }

        /// <summary>
        /// Determines the instance ID that goes along with the given state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// 
        /// <returns>
        /// The <see cref="System.Int32"/> representing the instance ID.
        /// </returns>
        public static int InstanceIdFromState(IState state)
        {
            return InstanceIdFromSerialNumber(state.SerialNumber);
        }

        /// <summary>
        /// Determines the instance ID that goes along with the given serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// 
        /// <returns>
        /// The <see cref="System.Int32"/> representing the instance ID.
        /// </returns>
        public static int InstanceIdFromSerialNumber(long serialNumber)
        {
            // The shift is arithmetic, and the mask plus the cast back to int restores the signed
            // id exactly, including negative ids.
            return (int)((serialNumber >> 32) & 0xFFFFFFFF);
        }

        /// <summary>
        /// Determines the serial number count of the given serial number.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// 
        /// <returns>
        /// The <see cref="System.UInt32"/> representing the serial number count.
        /// </returns>
        public static uint SerialNumberCountFromSerialNumber(long serialNumber)
        {
            // These are the low 32 bits, the per-instance count that IncrementSerialNumber
            // advances.
            return (uint)(serialNumber & 0xFFFFFFFF);
        }

        /// <summary>
        /// Determines the serial number count of the given state.
        /// </summary>
        /// <param name="state">The state.</param>
        ///
        /// <returns>
        /// The <see cref="System.UInt32"/> representing the serial number count.
        /// </returns>
        public static uint SerialNumberCountFromState(IState state)
        {
            return SerialNumberCountFromSerialNumber(state.SerialNumber);
        }

        private static readonly object _LockObject = new object();
        private static uint _InstanceIdCounter = 0;
    }
}
