/*
 * Builds LUTs from a presentation element, checking their names and shape, and fills brightness
 * tables for a window over the range 0 to 200.
 */
using IPP;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.IP;
using Xunit;

namespace Tests.DomainObjects
{
    [Collection("DomainObjects")]
    public class LutTests
    {
        [Fact]
        public unsafe void LutsFromAPresentationElementAreNamedByTheirSource()
        {
            // The element is a local variable, so its address can be taken without pinning when it
            // is handed to the factory.
            var element = new IRenterixIPPElement { Window = 1500, Level = -600, Inverted = true };

            // The index is shown one-based, so index 0 is named "Source1", followed by the given
            // source name.
            Lut source = LutFactory.CreateLut(&element, 0, "Lung");
            // A null source name leaves only "Source2", with no suffix.
            Lut unnamed = LutFactory.CreateLut(&element, 1, null);
            Lut custom = LutFactory.CreateLut(&element);

            Assert.Equal("Source1: Lung", source.Name);
            Assert.Equal(LutType.Dicom, source.LutType);
            Assert.Equal(-600, source.Level);
            Assert.True(((LutShapeDicomMonochrome)source.Shape).Inverted);
            Assert.Equal("Source2", unnamed.Name);
            Assert.Equal("Custom", custom.Name);
            // Without a context there is no image to take the default from.
            Assert.Equal(new Lut().Window, LutFactory.CreateDefaultLut(null).Window);
        }

        [Fact]
        public void TheBrightnessTableIsLinearOverTheWindowAndInvertedForAnInvertedShape()
        {
            var provider = new BrightnessTableProvider();
            // With 201 entries the table spans input values 0 to 200, so a window of 100 at level
            // 100 covers entries 50 to 150.
            var table = new byte[201];

            Assert.True(provider.TryGetBrightnessTable(new Lut(100, 100, "W", new LutShapeDicomMonochrome(false), LutType.Custom), null, table));
            // The table is linear from 0 at entry 50 to 255 at entry 150, with 128 at the level,
            // and it is clamped to 0 below the window and 255 above it.
            Assert.Equal(new byte[] { 0, 0, 128, 255, 255 }, new[] { table[0], table[50], table[100], table[150], table[200] });

            Assert.True(provider.TryGetBrightnessTable(new Lut(100, 100, "W", new LutShapeDicomMonochrome(true), LutType.Custom), null, table));
            Assert.Equal(new byte[] { 255, 128, 0 }, new[] { table[50], table[100], table[150] });
            // Without a LUT no table is produced, and the call returns false.
            Assert.False(provider.TryGetBrightnessTable(null, null, table));
        }
    }
}
