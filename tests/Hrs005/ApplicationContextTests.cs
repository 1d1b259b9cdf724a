using System.Runtime.Serialization;
using Valvaren.Hrs;
using Valvaren.Hrs.PresentationModel;
using Xunit;

namespace Tests.Hrs005
{
    public class ApplicationContextTests
    {
        [Fact]
        public void FeaturesAreNotAvailableWithoutTheLicensedFeatureMatrix()
        {
            // ContextApplication.Instance builds the application settings, whose shortcut provider
            // holds WPF commands that don't load under Mono; the feature checks themselves don't
            // use that state, so they are asked on an instance made without the constructor.
            var application = (IContextApplication)FormatterServices.GetUninitializedObject(typeof(ContextApplication));
            Assert.False(application.IsFeatureAvailable(AvailableFeatures.SavedDerivedView));

            FeatureAvailabilityFailureReason reason;
            Assert.False(application.IsFeatureAvailableEx(AvailableFeatures.SavedDerivedView, out reason));
            Assert.Equal(FeatureAvailabilityFailureReason.LicenceUnavailable, reason);
        }

        [Fact]
        public void AStateTellsOnlyRealChanges()
        {
            var state = new ReadWriteState<int>(3);
            var serial = state.SerialNumber;
            var changes = 0;
            state.PropertyChanged += (sender, e) => changes++;

            state.Value = 3;
            Assert.Equal(0, changes);
            Assert.Equal(serial, state.SerialNumber);

            state.Value = 4;
            Assert.Equal(1, changes);
            Assert.NotEqual(serial, state.SerialNumber);
        }
    }
}
