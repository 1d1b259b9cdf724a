/*
 * Checks HrsLicense and its server from outside: an acquisition that is refused, the mapping of
 * SAL status codes to licence status, and what a licence that was never acquired allows.
 */
using System;
using Valvaren.Hrs.License;
using Xunit;

namespace Tests.License
{
    public class HrsLicenseTests
    {
        [Fact]
        public void TheLicenceServerRefusesTheLicenceAndSaysWhy()
        {
            HrsLicense licence = new HrsLicense();
            HrsLicense.Status status = HrsLicense.Status.Valid;

            // The status is passed by reference and comes back NotFound, and the licence gets no
            // entity name.
            Assert.False(HrsLicenseServer.Instance.TryAcquireLicence("Mpr", licence, ref status));
            Assert.Equal(HrsLicense.Status.NotFound, status);
            Assert.Null(licence.EntityName);
        }

        [Theory]
        [InlineData(200u, HrsLicense.Status.Valid)]
        [InlineData(0u, HrsLicense.Status.Unknown)]
        [InlineData(201u, HrsLicense.Status.SalStatusNotFound)]
        public void SalStatusMapsToLicenceStatus(uint salStatus, HrsLicense.Status expected)
        {
            Assert.Equal(expected, HrsLicense.StatusFromSalStatus(salStatus));
        }

        [Fact]
        public void ALicenceNeverAcquiredCannotBeAskedButCanBeReleased()
        {
            HrsLicense licence = new HrsLicense();

            // Before any acquisition the queries throw InvalidOperationException, while Release
            // and Dispose return normally.
            Assert.Throws<InvalidOperationException>(() => licence.Refresh());
            Assert.Throws<InvalidOperationException>(() => licence.IsExpired());
            Assert.Throws<InvalidOperationException>(() => licence.SecondsRemaining);
            licence.Release();
            licence.Dispose();
        }
    }
}
