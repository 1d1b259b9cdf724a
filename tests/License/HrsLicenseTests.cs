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

            Assert.False(HrsLicenseServer.Instance.TryAcquireLicence("Mpr", licence, ref status));
            Assert.Equal(HrsLicense.Status.NotFound, status);
            Assert.False(HrsLicenseServer.Instance.TryAcquireLicence("Mpr", "127.0.0.1", "admin", 3600, licence, ref status));
            Assert.Equal(HrsLicense.Status.NotFound, status);
            Assert.Null(licence.EntityName);
        }

        [Theory]
        [InlineData(200u, HrsLicense.Status.Valid)]
        [InlineData(0u, HrsLicense.Status.Unknown)]
        [InlineData(400u, HrsLicense.Status.Invalid)]
        [InlineData(401u, HrsLicense.Status.DateExpired)]
        [InlineData(402u, HrsLicense.Status.ConcurrencyViolation)]
        [InlineData(403u, HrsLicense.Status.DurationExpired)]
        [InlineData(404u, HrsLicense.Status.NotFound)]
        [InlineData(405u, HrsLicense.Status.Released)]
        [InlineData(201u, HrsLicense.Status.SalStatusNotFound)]
        public void SalStatusMapsToLicenceStatus(uint salStatus, HrsLicense.Status expected)
        {
            Assert.Equal(expected, HrsLicense.StatusFromSalStatus(salStatus));
        }

        [Fact]
        public void ALicenceNeverAcquiredCannotBeAskedButCanBeReleased()
        {
            HrsLicense licence = new HrsLicense();

            Assert.Throws<InvalidOperationException>(() => licence.Refresh());
            Assert.Throws<InvalidOperationException>(() => licence.IsExpired());
            Assert.Throws<InvalidOperationException>(() => licence.SecondsRemaining);
            licence.Release();
            licence.Dispose();
        }
    }
}
