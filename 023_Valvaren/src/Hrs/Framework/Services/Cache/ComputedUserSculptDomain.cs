/*
 * Unions the bit volumes of every sculpt action in a collection. Each action's volume comes from a
 * ComputedUserSculptAction state, which has its own cache registration. ReverseAggregate on the
 * aggregation cache combines those volumes with Union. The constructor rejects a null collection,
 * null actions or null bounds. The patient-to-volume transform is passed on unchecked.
 */
using System;
using System.Collections.Generic;

using Valvaren.Hrs.Framework.Tools;
using Ok.Primitives;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    using Bounds3 = Ok.Primitives.Bounds3;

    public class ComputedUserSculptDomain : ComputedAggregatedStateBase<ComputedStateInputTuple<ImmutableCollection<UserSculptAction>, Bounds3, Matrix44>, UserSculptAction, BitVolume>
    {
        #region static constructor

        static ComputedUserSculptDomain()
        {
            ComputedStateCache.Instance.RegisterType(typeof(ComputedUserSculptDomain), ComputedStateCache.DefaultMaxCacheCount, Int64.MaxValue);
        }

        #endregion

        public ComputedUserSculptDomain(ImmutableCollection<UserSculptAction> sculptDomain, Bounds3 imageStackBounds, Matrix44 patientToVolume)
            : base(new ComputedStateInputTuple<ImmutableCollection<UserSculptAction>, Bounds3, Matrix44>(sculptDomain.CheckNotNullAndNoNullElements("sculptDomain"),
                                                                                                          imageStackBounds.CheckNotNull("imageStackBounds"),
                                                                                                          patientToVolume))
        {
        }

        protected override BitVolume DoComputation()
        {
            return AggregationCache.ReverseAggregate(UserSculptActions, CreateBitVolumeFromUserSculptAction,
                                                     (first, second) => first.Union(second));
        }

        /// <summary>
        /// The current bounds and transform are reused, so the action list is the only input that
        /// varies between keys for sub-collections.
        /// </summary>
        protected override ComputedStateInputTuple CreateInputsWithCollection(IEnumerable<UserSculptAction> collection)
        {
            return new ComputedStateInputTuple<ImmutableCollection<UserSculptAction>, Bounds3, Matrix44>(new ImmutableCollection<UserSculptAction>(collection),
                                                                                                         ImageStackBounds,
                                                                                                         PatientToVolumeTransform);
        }

        /// <summary>
        /// Reading Value on a new ComputedUserSculptAction goes through that type's cache, so an
        /// action already computed with the same bounds and transform can be found there.
        /// </summary>
        private BitVolume CreateBitVolumeFromUserSculptAction(UserSculptAction sculptAction)
        {
            return new ComputedUserSculptAction(sculptAction, ImageStackBounds, PatientToVolumeTransform).Value;
        }

        private ImmutableCollection<UserSculptAction> UserSculptActions
        {
            get { return Inputs.Input0; }
        }

        private Bounds3 ImageStackBounds
        {
            get { return Inputs.Input1; }
        }

        private Matrix44 PatientToVolumeTransform
        {
            get { return Inputs.Input2; }
        }
    }
}
