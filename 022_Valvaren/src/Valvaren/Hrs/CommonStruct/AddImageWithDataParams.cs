namespace Valvaren.Hrs.CommonStruct
{
    /// <summary>
    /// Carries image dimensions and a raw buffer between managed and native code.
    /// </summary>
    public unsafe class AddImageWithDataParams
    {
        public int studyId;
        public uint lRows;
        public uint lColumns;
        public uint bufferLen;
        public bool bIsAResultOfFlagging;
        public string sSeriesSOPUid;
        public string sImageSOPUid;
        /// <summary>
        /// Starts null with bufferLen zero, so a reader seeing zero length must not touch the
        /// pointer.
        /// </summary>
        public byte* buffer;           // For allocating the array in the Native app
        public AddImageWithDataParams() 
        {
            studyId = 0;
            lRows = 0;
            lColumns = 0;
            bufferLen = 0;
            //Handle stale data initialization
            buffer = (byte*)0;
        }
    }

}
