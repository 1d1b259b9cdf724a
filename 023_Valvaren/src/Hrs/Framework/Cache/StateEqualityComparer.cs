/*
 * Compares objects by the instance id of the states they are, so hash-based non-generic
 * collections treat different references with the same id as one key.
 */
using System.Collections;

namespace Valvaren.Hrs.Framework.Cache
{
    public class StateEqualityComparer : IEqualityComparer
    {
        private static StateEqualityComparer _instance;
        protected StateEqualityComparer(){}
        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public static StateEqualityComparer Instance => _instance ?? (_instance = new StateEqualityComparer());
        bool IEqualityComparer.Equals(object x, object y)
        {
            IState stateX = x as IState;
            IState stateY = y as IState;
            // Non-state inputs never compare equal, not even the same object passed twice.
            return stateX != null && stateY != null &&
                   (InstanceHelper.InstanceIdFromState(stateX) == InstanceHelper.InstanceIdFromState(stateY));
        }

        int IEqualityComparer.GetHashCode(object obj)
        {
            IState state = obj as IState;
            // Non-state objects use their own hash code; since they never compare equal, this
            // cannot conflict with Equals.
            return state != null ? InstanceHelper.InstanceIdFromState(state) : obj.GetHashCode();
        }
    }
}
