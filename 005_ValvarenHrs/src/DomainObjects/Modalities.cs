/*
 * Defines a fixed catalog of Modality values as static readonly fields, each constructed once from
 * the Localized member and the Resource member that share the field's name, followed by three
 * arrays that group some of those same instances. All fields are created when the class is first
 * used, in the order they are written, and every reader shares the same objects afterwards. The
 * arrays depend on that order, which is why they sit below every field they list.
 */
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Modalities
    /// </summary>
    public static class Modalities
    {
        /// <summary>
        /// Being static readonly, the reference cannot be replaced once the type initializer has
        /// run, so callers may hold on to these instances; if reading either argument throws here,
        /// the whole type initialization fails and every later access to any field of this class
        /// throws TypeInitializationException.
        /// </summary>
        public static readonly Modality CR = new Modality(Localized.CR, Resource.CR);

        public static readonly Modality CT = new Modality(Localized.CT, Resource.CT);

        public static readonly Modality MR = new Modality(Localized.MR, Resource.MR);

        public static readonly Modality NM = new Modality(Localized.NM, Resource.NM);

        public static readonly Modality US = new Modality(Localized.US, Resource.US);

        public static readonly Modality OT = new Modality(Localized.OT, Resource.OT);

        public static readonly Modality BI = new Modality(Localized.BI, Resource.BI);

        public static readonly Modality CD = new Modality(Localized.CD, Resource.CD);

        public static readonly Modality DD = new Modality(Localized.DD, Resource.DD);

        public static readonly Modality DG = new Modality(Localized.DG, Resource.DG);

        public static readonly Modality ES = new Modality(Localized.ES, Resource.ES);

        public static readonly Modality LS = new Modality(Localized.LS, Resource.LS);

        public static readonly Modality PT = new Modality(Localized.PT, Resource.PT);

        public static readonly Modality RG = new Modality(Localized.RG, Resource.RG);

        public static readonly Modality ST = new Modality(Localized.ST, Resource.ST);

        public static readonly Modality TG = new Modality(Localized.TG, Resource.TG);

        public static readonly Modality XA = new Modality(Localized.XA, Resource.XA);

        public static readonly Modality RF = new Modality(Localized.RF, Resource.RF);

        /// <summary>
        /// SuppressMessage only silences code-analysis rule CA1705 for this all-capitals name and
        /// has no effect at run time; the same attribute appears on every field here whose name has
        /// three or more letters.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality RTIMAGE = new Modality(Localized.RTIMAGE, Resource.RTIMAGE);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality RTDOSE = new Modality(Localized.RTDOSE, Resource.RTDOSE);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality RTSTRUCT = new Modality(Localized.RTSTRUCT, Resource.RTSTRUCT);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality RTPLAN = new Modality(Localized.RTPLAN, Resource.RTPLAN);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality RTRECORD = new Modality(Localized.RTRECORD, Resource.RTRECORD);

        /// <summary>
        /// The order of these plain fields among themselves does not matter, since none of them
        /// reads another; only the arrays at the end depend on their position.
        /// </summary>
        public static readonly Modality HC = new Modality(Localized.HC, Resource.HC);

        public static readonly Modality DX = new Modality(Localized.DX, Resource.DX);

        public static readonly Modality MG = new Modality(Localized.MG, Resource.MG);

        public static readonly Modality IO = new Modality(Localized.IO, Resource.IO);

        public static readonly Modality PX = new Modality(Localized.PX, Resource.PX);

        public static readonly Modality GM = new Modality(Localized.GM, Resource.GM);

        public static readonly Modality SM = new Modality(Localized.SM, Resource.SM);

        public static readonly Modality XC = new Modality(Localized.XC, Resource.XC);

        public static readonly Modality PR = new Modality(Localized.PR, Resource.PR);

        public static readonly Modality AU = new Modality(Localized.AU, Resource.AU);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality ECG = new Modality(Localized.ECG, Resource.ECG);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality EPS = new Modality(Localized.EPS, Resource.EPS);

        public static readonly Modality HD = new Modality(Localized.HD, Resource.HD);

        public static readonly Modality SR = new Modality(Localized.SR, Resource.SR);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality IVUS = new Modality(Localized.IVUS, Resource.IVUS);

        public static readonly Modality OP = new Modality(Localized.OP, Resource.OP);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality SMR = new Modality(Localized.SMR, Resource.SMR);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality OCT = new Modality(Localized.OCT, Resource.OCT);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality OPR = new Modality(Localized.OPR, Resource.OPR);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality OPV = new Modality(Localized.OPV, Resource.OPV);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality OPM = new Modality(Localized.OPM, Resource.OPM);

        public static readonly Modality KO = new Modality(Localized.KO, Resource.KO);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality SEG = new Modality(Localized.SEG, Resource.SEG);

        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId="Member")]
        public static readonly Modality REG = new Modality(Localized.REG, Resource.REG);

        public static readonly Modality DS = new Modality(Localized.DS, Resource.DS);

        public static readonly Modality CF = new Modality(Localized.CF, Resource.CF);

        public static readonly Modality DF = new Modality(Localized.DF, Resource.DF);

        public static readonly Modality VF = new Modality(Localized.VF, Resource.VF);

        public static readonly Modality AS = new Modality(Localized.AS, Resource.AS);

        public static readonly Modality CS = new Modality(Localized.CS, Resource.CS);

        public static readonly Modality EC = new Modality(Localized.EC, Resource.EC);

        public static readonly Modality LP = new Modality(Localized.LP, Resource.LP);

        public static readonly Modality FA = new Modality(Localized.FA, Resource.FA);

        public static readonly Modality CP = new Modality(Localized.CP, Resource.CP);

        public static readonly Modality DM = new Modality(Localized.DM, Resource.DM);

        public static readonly Modality FS = new Modality(Localized.FS, Resource.FS);

        public static readonly Modality MA = new Modality(Localized.MA, Resource.MA);

        public static readonly Modality MS = new Modality(Localized.MS, Resource.MS);

        public static readonly Modality SC = new Modality(Localized.SC, Resource.SC);

        public static readonly Modality DR = new Modality(Localized.DR, Resource.DR);

        /// <summary>
        /// Static initializers run top to bottom, so this array must stay below CT, MR, PT, ST and
        /// NM; placed above them, those slots would be captured as null. readonly fixes only the
        /// array reference, so an element assigned by any caller changes what every other reader
        /// sees.
        /// </summary>
        public static readonly Modality[] MprModalities = new Modality[] { CT, MR, PT, ST, NM };
        /// <summary>
        /// Lists the same five modalities in the same order as MprModalities but is a separate
        /// array object, so the two differ by reference and writing into one leaves the other
        /// unchanged.
        /// </summary>
        public static readonly Modality[] CTMRStudyModalities = new Modality[] { CT, MR, PT, ST, NM };
        /// <summary>
        /// A one-element array holding the shared MG instance; like the others, it must follow MG's
        /// declaration to be non-null.
        /// </summary>
        public static readonly Modality[] DBTStudyModalities = new Modality[] { MG };
    }
}
