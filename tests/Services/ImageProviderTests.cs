using System;
using Valvaren.Hrs.Services.ImageProvider;
using Xunit;

namespace Tests.Services
{
    public class ImageProviderTests
    {
        [Fact]
        public void AuditorKeepsTheFirstHashOfAnImageAndCatchesAChangedOne()
        {
            DataAuditor auditor = new DataAuditor();
            byte[] first = { 1, 2, 3, 4 };

            Assert.True(auditor.Audit("4411 12", first));
            Assert.True(auditor.Audit("4411 12", new byte[] { 1, 2, 3, 4 }));
            Assert.False(auditor.Audit("4411 12", new byte[] { 1, 2, 3, 5 }));
            Assert.False(auditor.Audit("4411 12", new byte[] { 1, 2, 3 }));
            // The first hash stays the reference after a mismatch; another image has its own.
            Assert.True(auditor.Audit("4411 12", first));
            Assert.True(auditor.Audit("4411 13", new byte[] { 9 }));
        }

        [Fact]
        public void StudiesAreFoundOnlyByAPositiveKnownId()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => Study.FromId(0));
            ArgumentOutOfRangeException unknown = Assert.Throws<ArgumentOutOfRangeException>(() => Study.FromId(987654321));
            Assert.Equal(987654321L, unknown.ActualValue);
        }
    }
}
