/*
 * Forwards transaction begin and end events over the channel Connect opened, wrapping the caller's
 * integer type and text in a PCGenericTranData. With no channel, or on any failure,
 * TransactionBegin returns an empty id and TransactionEnd only logs the error.
 */
using Valvaren.Hmi.PerfCollectorServ.Contracts;

namespace Valvaren.Hmi.Modules.PerfCollector
{
    partial class PerfCollector
    {
        #region Transaction

        public string TransactionBegin(int tranType, string tranData)
        {
            string tranID = string.Empty;

            try
            {
                if (_channel == null)
                    return tranID;

                PCGenericTranData gTransaction = new PCGenericTranData();
                // The int is cast to PCTranType without a range check, so a value with no named
                // member still passes through.
                gTransaction.TranType = (PCTranType)tranType;
                gTransaction.TranData = tranData;

                // The id is generated by the service; callers receive an empty string when it
                // cannot be reached.
                tranID = _channel.TransactionBegin(gTransaction);
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "TransactionBegin: " + ex.Message);
            }

            return tranID;
        }

        public void TransactionEnd(int tranType, string tranData)
        {
            try
            {
                if (_channel == null)
                    return;

                PCGenericTranData gTransaction = new PCGenericTranData();
                gTransaction.TranType = (PCTranType)tranType;
                gTransaction.TranData = tranData;
                _channel.TransactionEnd(gTransaction);
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "TransactionEnd: " + ex.Message);
            }
        }

        public void TransactionAddData(int tranType, string tranData)
        { 
        }
        #endregion
    }
}
