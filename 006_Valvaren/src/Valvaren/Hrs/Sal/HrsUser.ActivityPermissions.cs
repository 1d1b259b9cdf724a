/*
 * Wraps a SAL user proxy and session and asks SAL whether activities are allowed. The query
 * methods take an ignored object argument, as a WaitCallback does, and talk through fields. They
 * read _state, _activity and, for the default query, _description, which must be set before the
 * call. They write _result and the answers, which are read afterwards. The answers change only
 * when SAL returns zero; otherwise they keep their earlier values.
 */
using System;
using msclr._detail;

namespace Valvaren.Hrs.Sal
{
    public partial class HrsUser
    {
        /// <summary>
        /// A user over SAL's user proxy and session; each pointer brings the reference it holds.
        /// </summary>
        internal unsafe HrsUser(SAL.IValvaRenSalSingleUserProxy* userProxy, SAL.IValvaRenSalSession* session)
        {
            _salUserProxy = new msclr.ComPointers.SalUserProxyPtr();
            _salSession = new msclr.ComPointers.SalSessionPtr();
            _salUserProxy.Attach(userProxy);
            _salSession.Attach(session);
        }

        /// <summary>
        /// Asks SAL about _state and _activity; leaves the answer in _allowed and whether SAL
        /// answered in _result.
        /// </summary>
        private unsafe void IsActivityAllowed(object _)
        {
            SingleUserProxyHandle proxy = null;
            SessionHandle session = null;
            _salUserProxy.op_MemberSelection(ref proxy);
            _salSession.op_MemberSelection(ref session);
            using (proxy)
            using (session)
            {
                bool allowed = false;
                // _result is true only for a zero status. When it is false, _allowed is left
                // untouched.
                _result = proxy.op_MemberSelection()->IsActivityAllowed(session.op_MemberSelection(), _state, _activity, &allowed) == 0;
                if (_result)
                {
                    _allowed = allowed;
                }
            }
        }

        /// <summary>
        /// Follows the same field contract as IsActivityAllowed, but also passes _description and
        /// gets three answers: allowed, allowed by default, and whether the activity is critical.
        /// </summary>
        private unsafe void IsActivityAllowedByDefault(object _)
        {
            SingleUserProxyHandle proxy = null;
            SessionHandle session = null;
            _salUserProxy.op_MemberSelection(ref proxy);
            _salSession.op_MemberSelection(ref session);
            using (proxy)
            using (session)
            {
                bool allowed = false;
                bool allowedByDefault = false;
                bool isCritical = false;
                _result = proxy.op_MemberSelection()->IsActivityAllowedByDefault(session.op_MemberSelection(), _state, _activity, _description, &allowed, &allowedByDefault, &isCritical) == 0;
                // All three answers are copied together, and only on success.
                if (_result)
                {
                    _allowed = allowed;
                    _allowedByDefault = allowedByDefault;
                    _isCriticalActivity = isCritical;
                }
            }
        }
    }
}
