/*
 * Reports true only when a body domain is available and showing only the body domain is requested.
 * The request therefore has no effect while the body domain is missing.
 */
using System;

using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.VR.Cache
{
    public class DerivedShowBodyDomainOnly : SimpleDerivedStateCache<bool>
    {
        private readonly IReadOnlyState<bool> _bodyDomainAvailable;

        private readonly IReadOnlyState<bool> _showBodyDomainOnly;

        public DerivedShowBodyDomainOnly(IReadOnlyState<bool> bodyDomainAvailable, IReadOnlyState<bool> showBodyDomainOnly)
        {
            if (bodyDomainAvailable == null)
            {
                throw new ArgumentNullException("bodyDomainAvailable");
            }
            if (showBodyDomainOnly == null)
            {
                throw new ArgumentNullException("showBodyDomainOnly");
            }

            _bodyDomainAvailable = bodyDomainAvailable;
            _showBodyDomainOnly = showBodyDomainOnly;

            AcceptInput("BodyDomainAvailable", _bodyDomainAvailable);
            AcceptInput("ShowBodyDomainOnly", _showBodyDomainOnly);
        }

        protected override bool DoComputation()
        {
            // Example: not available with the request on gives false, and both on gives true.
            return _bodyDomainAvailable.Value && _showBodyDomainOnly.Value;
        }
    }
}
