/*
 * Keeps one 4x4 matrix per frame of reference, each treated as the transform from that frame into
 * a common base, and derives the transform between any two registered frames. A pair's result is
 * the inverse of the target frame's matrix multiplied with the source frame's matrix. GetTransform
 * and TryGetTransform both reach it through GetTransformfromCache, which keeps results per source
 * frame in CacheTransformFrom objects. The second constructor builds a context with a single frame
 * mapped to identity.
 */
using Valvaren.Hrs;
using System;
using System.Collections.Generic;


namespace Valvaren.Hrs.DomainObjects
{
    class
RegistrationContext : IRegistrationContext
    {
        #region Constructor
        public RegistrationContext(Dictionary<IFrameOfReference, Matrix44> transformMap)
        {
            _framesOfReference = new ImmutableCollection<IFrameOfReference>(transformMap.Keys);
            // _transforms refers to the caller's dictionary itself, not a copy.
            _transforms = transformMap;
            _cacheTransform = new Dictionary<IFrameOfReference, CacheTransformFrom>();
        }

        public RegistrationContext(IFrameOfReference notRegistered)
        {
            _framesOfReference = new ImmutableCollection<IFrameOfReference>(new[] { notRegistered });
            _transforms = new Dictionary<IFrameOfReference, Matrix44>();
            _transforms.Add(notRegistered, Matrix44.Identity);
            _cacheTransform = new Dictionary<IFrameOfReference, CacheTransformFrom>();
        }
        #endregion

        #region IRegistrationContext
        public ImmutableCollection<IFrameOfReference> FramesOfReference { get { return _framesOfReference; } }

        public Matrix44 GetTransform(IFrameOfReference from, IFrameOfReference to)
        {
            Matrix44 transform;
            // Equal frames go straight to identity, so this succeeds even for a frame absent from
            // _transforms. Any other pair with an unregistered frame throws KeyNotFoundException
            // from the dictionary lookups.
            if (from == to) transform = Matrix44.Identity;
            else transform = GetTransformfromCache(from, to);
            return transform;
        }

        public Matrix44 GetTransformfromCache(IFrameOfReference from, IFrameOfReference to)
        {
            Matrix44 resultMatrix;
            Matrix44 fromMatrix, toMatrix;

            CacheTransformFrom toValue = null;
            Matrix44 answer = new Matrix44();
            // A cached value is found only when from has an entry and that entry holds to.
            if (_cacheTransform.TryGetValue(from, out toValue) && toValue.TryGetValue(to, out answer))
                return answer;

            // Forward transform: from ->Base
            fromMatrix = _transforms[from];
            // Inverse transform Base ->to
            toMatrix = _transforms[to].Invert();
            resultMatrix = toMatrix.Multiply(fromMatrix);
            // The result is stored under from in a new CacheTransformFrom holding only this
            // destination, so the next call with the same pair returns it from the cache.
            _cacheTransform[from] = new CacheTransformFrom(to, resultMatrix);
            return resultMatrix;
        }

        /// <summary>
        /// Unlike GetTransform, this first checks that both frames are registered. It returns false
        /// with transform left at Identity instead of throwing.
        /// </summary>
        public bool TryGetTransform(IFrameOfReference from, IFrameOfReference to, out Matrix44 transform)
        {
            transform = Matrix44.Identity;
            if (from == to)
                return true;
            Matrix44 resultMatrix;
            Matrix44 fromValue = new Matrix44();
            Matrix44 toValue = new Matrix44();
            if (_transforms.TryGetValue(from, out fromValue) && _transforms.TryGetValue(to, out toValue))
            {
                resultMatrix = GetTransformfromCache(from, to);
                transform = resultMatrix;
                return true;
            }
            return false;
        }

        public Matrix44 GetTransformFor(IFrameOfReference from)
        {
            return _transforms[from];
        }
        #endregion

        #region Public Methods
        public bool IsEquivalentTo(RegistrationContext regContext)
        {
            // Equivalent means the same number of frames, every frame of regContext present here,
            // and equal matrices for each under Matrix44's == operator; the order of frames does
            // not matter.
            if (_framesOfReference.Count != regContext.FramesOfReference.Count)
                return false;
            foreach (IFrameOfReference foR in regContext.FramesOfReference)
            {
                if (_framesOfReference.Contains(foR))
                {
                    Matrix44 mat = regContext._transforms[foR];
                    if (_transforms[foR] == mat)
                        continue;
                }
                return false;
            }
            return true;
        }

        #endregion
        #region private methods and data
        public class CacheTransformFrom
        {
            private Dictionary<IFrameOfReference,Matrix44> _cacheFromTo;
            public CacheTransformFrom(IFrameOfReference to,ValueType mat)
            {
                _cacheFromTo = new Dictionary<IFrameOfReference,Matrix44>();
                // mat is cast back to Matrix44, so passing a boxed value of any other type throws
                // InvalidCastException.
                _cacheFromTo[to]=(Matrix44) mat;
            }
            public CacheTransformFrom()
            {
                _cacheFromTo = new Dictionary<IFrameOfReference,Matrix44>();
            }
            public bool TryGetValue(IFrameOfReference to,out Matrix44 transform)
            {
                return _cacheFromTo.TryGetValue(to,out transform);
            }
        }
        private ImmutableCollection<IFrameOfReference> _framesOfReference;
        private Dictionary<IFrameOfReference, Matrix44> _transforms;
        private Dictionary<IFrameOfReference,CacheTransformFrom> _cacheTransform;
        #endregion
    }
}
