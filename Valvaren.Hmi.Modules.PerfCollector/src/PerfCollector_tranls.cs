/*
 * Turns study-timing calls made with plain ids, ints and strings into PCTTFITranData messages and
 * sends them to the collector over the shared _channel that Connect sets. Each method builds a
 * fresh message stamped TTFI with the study ID, fills in only the fields that its activity and
 * data type select, and makes one service call. Begin returns the collector's ID, but the AddData
 * and End calls never send it back, so the study ID is the only value that all messages of one
 * study share. Calls made before Connect or after Disconnect return quietly, and every failure is
 * logged instead of being thrown to the caller.
 */
using System;
using Valvaren.Hmi.PerfCollectorServ.Contracts;

namespace Valvaren.Hmi.Modules.PerfCollector
{
    public partial class PerfCollector
    {
        #region TTFI
        /// <summary>
        /// Only tranType TTFI starts a transaction. Any other type, or a missing channel, returns
        /// an empty ID.
        /// </summary>
        public string StudyTransactionBegin(long studyID, int tranType, int loadType, 
            string modality, string source)
        {
            // Stays empty for a null channel, a non-TTFI type and a failed call alike, so a caller
            // cannot tell these cases apart by the result.
            string tranID = string.Empty;

            try
            {
                if (_channel == null)
                    return tranID;

                // The caller's int is checked against ClientTranType, while the message carries
                // PCTranType, so this is the only place the two enums meet. For example, any
                // tranType other than TTFI skips the service call and returns an empty string.
                if (tranType == (int)ClientTranType.TTFI)
                {
                    PCTTFITranData TTFITransaction = new PCTTFITranData();
                    TTFITransaction.TranType = PCTranType.TTFI;
                    TTFITransaction.StudyID = studyID;
                    TTFITransaction.LoadType = loadType;
                    TTFITransaction.Source = source;
                    TTFITransaction.Modality = modality;
                    TTFITransaction.TranType = PCTranType.TTFI;
                    // If this call throws, tranID keeps its empty value and the catch logs the
                    // error.
                    tranID = _channel.TransactionBegin(TTFITransaction);
                }
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "StudyTransactionBegin: " + ex.Message);
            }

            return tranID;
        }

        /// <summary>
        /// Carries no transaction ID. The message holds only StudyID, TranType and Activity.
        /// </summary>
        public void StudyTransactionAddDataInt(long studyID, int tranType, int activity, int dataType, int data)
        {
            try
            {
                if (_channel == null)
                    return;

                // An unknown tranType is dropped without a log entry, unlike an unknown dataType.
                if (tranType == (int)ClientTranType.TTFI)
                {
                    {
                        PCTTFITranData TTFITransaction = new PCTTFITranData();
                        TTFITransaction.TranType = PCTranType.TTFI;
                        TTFITransaction.StudyID = studyID;
                        TTFITransaction.Activity = activity;
                        _channel.TransactionAddData(TTFITransaction);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "StudyTransactionAddDataInt: " + ex.Message);
            }
        }

        /// <summary>
        /// The numeric payload is routed by activity. For CreateStudy, dataType selects the image
        /// count or the total size. For FTrimTTFI, data carries the previous study ID.
        /// </summary>
        public void StudyTransactionAddDataULong(long studyID, int tranType, int activity, int dataType, ulong data)
        {
            try
            {
                if (_channel == null)
                    return;

                // The same TTFI gate applies here, so the switch on activity never runs for any
                // other type.
                if (tranType == (int)ClientTranType.TTFI)
                {
                    PCTTFITranData TTFITransaction = new PCTTFITranData();
                    TTFITransaction.TranType = PCTranType.TTFI;
                    TTFITransaction.StudyID = studyID;
                    TTFITransaction.Activity = activity;

                    // The activity int is compared against PCTTFIActivityType values cast to int,
                    // and dataType is cast to PCTTFIDataType.
                    switch (activity)
                    {
                        case (int)PCTTFIActivityType.CreateStudy:
                            // For example, CreateStudy with NumImages and data 120 sets NumImages
                            // to 120 and leaves TotalImagesSize at its default.
                            switch ((PCTTFIDataType)dataType)
                            {
                                case PCTTFIDataType.NumImages:
                                    TTFITransaction.NumImages = data;
                                    break;
                                case PCTTFIDataType.TotalImagesSize:
                                    TTFITransaction.TotalImagesSize = data;
                                    break;
                                default:
                                    // The message is still sent below, just without the value.
                                    LogManager.Instance.Log(Level.Error, "Invalid dataType: " + dataType + " in LoadStudyTransactionAddDataULong");
                                    break;
                            }
                            break;
                        case (int)PCTTFIActivityType.FTrimTTFI:
                            // data arrives as a ulong, while the current study ID is a long.
                            TTFITransaction.PrevStudyID = data;
                            break;
                        // Other activities send only the activity and drop data.
                        default:
                            break;
                    }

                    // Sent for every TTFI call that gets this far, including unknown activities
                    // and unknown data types.
                    _channel.TransactionAddData(TTFITransaction);
                }
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "StudyTransactionAddDataULong: " + ex.Message);
            }
        }

        /// <summary>
        /// The string payload is routed by activity. Only CreateStudy uses dataType to pick the
        /// field for data.
        /// </summary>
        public void StudyTransactionAddDataStr(long studyID, int tranType, int activity, int dataType, string data)
        {
            try
            {
                if (_channel == null)
                    return;

                if (tranType == (int)ClientTranType.TTFI)
                {
                    {
                        PCTTFITranData TTFITransaction = new PCTTFITranData();
                        TTFITransaction.TranType = PCTranType.TTFI;
                        TTFITransaction.StudyID = studyID;
                        TTFITransaction.Activity = activity;

                        switch (activity)
                        {
                            case (int)PCTTFIActivityType.CreateStudy:
                                // For example, CreateStudy with Modality and data "CT" sets
                                // Modality to "CT". Begin's modality went out in an earlier
                                // message, so this message does not overwrite it.
                                switch ((PCTTFIDataType)dataType)
                                {
                                    case PCTTFIDataType.DisplayProtocol:
                                        TTFITransaction.DisplayProtocol = data;
                                        break;
                                    case PCTTFIDataType.TTFirstImage:
                                        TTFITransaction.TTFirstImage = data;
                                        break;
                                    case PCTTFIDataType.Modality:
                                        TTFITransaction.Modality = data;
                                        break;
                                    default:
                                        // Unlike the ULong variant, an unknown dataType sends
                                        // nothing. The catch below only logs it.
                                        throw new Exception("Invalid dataType: " + dataType + " in LoadStudyTransactionAddDataStr");
                                }
                                break;
                            // Other activities send only the activity and drop data.
                            default:
                                break;
                        }

                        // Reached for every TTFI call except the CreateStudy case whose data type
                        // is unknown.
                        _channel.TransactionAddData(TTFITransaction);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(Level.Error, "StudyTransactionAddDataStr: " + ex.Message);
            }
        }

        public void StudyTransactionEnd(long studyID, int tranType, string data)
        {
            try
            {
                if (_channel == null)
                    return;

                // Calls with any other tranType return without sending an end message.
                if (tranType == (int)ClientTranType.TTFI)
                {
                    {
                        PCTTFITranData TTFITransaction = new PCTTFITranData();
                        TTFITransaction.TranType = PCTranType.TTFI;
                        TTFITransaction.StudyID = studyID;
                        // The end message carries data in the Source field.
                        TTFITransaction.Source = data;
                        // The end message carries the study ID but not the ID that Begin returned.
                        _channel.TransactionEnd(TTFITransaction);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An end message that fails is only logged. The collector may still hold the
                // transaction as open.
                LogManager.Instance.Log(Level.Error, "StudyTransactionEnd: " + ex.Message);
            }
        }
        #endregion
    }
}
