using System.Data.SqlTypes;
using System.Diagnostics;
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.Sal
{
    public partial class HrsUser
    {
        /// <summary>
        /// Static, so one lock is shared by every HrsUser instance, and activity checks across the
        /// whole process run one at a time.
        /// </summary>
        private static readonly object _syncLock = new object();

        /// <summary>
        /// Checks whether given activity is allowed for current use and
        /// current study state inside the study of this session.
        /// </summary>
        /// <param name="status">Status of the study (eg StudyStateEnum::StudyNotLocked).</param>
        /// <param name="activity">Name of the activity (eg HrsActivity::AcceptEntry).</param>
        /// <param name="allowed">Is set to true if given activities is allowed, false otherwise.</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool TryIsActivityAllowed(HrsSalStudyStatus status, string activity, ref bool allowed)
        {
            // Both COM pointers must be attached. An instance that was never attached or has
            // already been released fails here with InvalidOperationException, before any state is
            // touched.
            if (_salUserProxy.op_LogicalNot())
            {
                throw new InvalidOperationException("HrsSal::TryIsActivityAllowed failed - User is not initialized correctly");
            }

            if (_salSession.op_LogicalNot())
            {
                throw new InvalidOperationException("HrsSal::TryIsActivityAllowed failed - Session is not initialized correctly");
            }

            // We need to lock due to suspect for possible performance bottelneck
            lock (_syncLock)
            {
                // IsActivityAllowed takes its inputs from these fields and leaves its answers in
                // _allowed and _result. Setting, calling and reading back must therefore happen as
                // one step under the lock. _allowed is reset first so a value left by an earlier
                // check is never reported.
                _state = (SAL.StudyStateEnum)status;
                _activity = activity;
                _allowed = false;

                IsActivityAllowed(null);

                // If the call leaves _allowed untouched, allowed comes back false.
                allowed = _allowed;
                return _result;
            }
        }

        /// <summary>
        /// Checks whether given activity is allowed for current use and
        /// current study state inside the study of this session.
        /// Also indicates whether this activity is allowed by default - meaning
        /// it has not be explicitly set to false inside the database.
        /// </summary>
        /// <param name="status"> Status of the study (eg StudyStateEnum::StudyNotLocked).</param>
        /// <param name="activity">Activity (eg HrsActivity::AcceptEntry).</param>
        /// <param name="description">Description of study state (eg the markup "Brugen er udelukket, da der afventes tjek" (implying user does not have the right to UnlockStudy)).</param>
        /// <param name="allowed">Is set to true if given activities is allowed, false otherwise.</param>
        /// <param name="isDefault">Is set to true if this activity is allowed by default - meaning
        /// it has not be explicitly set to false inside the database. Otherwise false.</param>
        /// <param name="isCritical">Is set to true if this activity is marked as a critical activity. Otherwise false.</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool TryIsActivityAllowedByDefault(HrsSalStudyStatus status,
            string activity, 
            string description,
            ref bool allowed, ref bool isDefault, ref bool isCritical)
        {
            if (_salUserProxy.op_LogicalNot())
            {
                throw new InvalidOperationException("HrsSal::TryIsActivityAllowedByDefault failed - User is not initialized correctly");
            }

            if (_salSession.op_LogicalNot())
            {
                throw new InvalidOperationException("HrsSal::TryIsActivityAllowedByDefault failed - Session is not initialized correctly");
            }

            // We need to lock due to suspect for possible performance bottelneck
            lock (_syncLock)
            {
                // Same field protocol as TryIsActivityAllowed. All three outputs start as false,
                // so any flag the call does not set is reported as false.
                _state = (SAL.StudyStateEnum)status;
                _activity = activity;
                _allowed = false;
                _allowedByDefault = false;
                _isCriticalActivity = false;

                IsActivityAllowedByDefault(null);

                allowed = _allowed;
                isDefault = _allowedByDefault;
                isCritical = _isCriticalActivity;

                return _result;
            }
        }
    }
}
